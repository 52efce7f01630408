using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using calraFen.Storage;

#nullable enable
namespace calraFen.Upgrade
{
    /// <summary>
    /// What the startup check finds out about older data folders and the target folder,
    /// and the merge of the older data into the target.
    /// </summary>
    public sealed class UpgradeInventory
    {
        /// <summary>
        /// The merge, with the account sources as the user confirmed them (the account
        /// name as key, the source folder as value). Returns an empty list when there
        /// was nothing to merge.
        /// </summary>
        public IReadOnlyList<string> Apply(
            IReadOnlyDictionary<string, string> accountSources, string sharedSource, DateTime today,
            IReadOnlyCollection<string>? keepBoth = null)
        {
            // There is nothing to merge when the target is current, when no folder qualifies, or
            // when the only folder is the target itself. Take adds a version 6 target to Folders,
            // so Folders can hold just the target.
            if (TargetIsCurrent || Folders.Count == 0
                || (Folders.Count == 1 && Global.IsSameFolder(Folders[0], Target)))
                return Array.Empty<string>();
            return Data.Apply(Target, accountSources, sharedSource, today, keepBoth);
        }

        private UpgradeInventory(string target, DataFolderContent targetContent, IReadOnlyList<string> folders, IReadOnlyList<string> leftAsTheyAre, DataRescue data, IReadOnlyList<string> outside, IReadOnlyList<string> missing)
        {
            Target = target;
            TargetContent = targetContent;
            Folders = folders;
            LeftAsTheyAre = leftAsTheyAre;
            Data = data;
            Outside = outside;
            Missing = missing;
        }

        public string Target { get; }
        /// <summary>
        /// What the target folder holds.
        /// </summary>
        public DataFolderContent TargetContent { get; }
        public IReadOnlyList<string> Folders { get; }
        public IReadOnlyList<string> LeftAsTheyAre { get; }
        public DataRescue Data { get; }
        /// <summary>
        /// Account files listed in the merged folders' account lists that lie outside
        /// these folders.
        /// </summary>
        public IReadOnlyList<string> Outside { get; }
        /// <summary>
        /// Listed accounts whose files are nowhere to be found.
        /// </summary>
        public IReadOnlyList<string> Missing { get; }

        /// <summary>
        /// The target already holds data of 2.1 or later.
        /// </summary>
        public bool TargetIsCurrent => TargetContent is DataFolderContent.Current;

        /// <summary>
        /// Only worth a window when there is older data to bring along and an upgrade is
        /// possible at all.
        /// </summary>
        public bool HasDataToConvert => !TargetIsCurrent && Folders.Count > 0;

        /// <summary>
        /// Unlike HasDataToConvert, this also requires that no folder was left as it is.
        /// </summary>
        public bool IsEmpty => TargetContent == 0 && Folders.Count == 0 && LeftAsTheyAre.Count == 0;

        /// <summary>
        /// A real decision falls to the user: an account has several versions that differ.
        /// </summary>
        public bool NeedsChoice => Folders.Count >= 2 && Data.Accounts.Any(a => a.Versions.Count > 1 && !a.AllIdentical);

        /// <summary>
        /// Derived from the comparison in Data, with the target passed in.
        /// </summary>
        public string ProposedSharedSource => Data.ProposedSharedSource(Target);

        /// <summary>
        /// The host's application data and documents folders, where they hold accounts.
        /// </summary>
        public static IReadOnlyList<string> EarlierDataFolders(HostFolders host)
        {
            var folders = new List<string>();
            // AppData is checked before Documents, and the list keeps that order.
            if (Global.FolderHasAccounts(host.AppData, host.Profile, host.Documents))
                folders.Add(host.AppData);
            if (Global.FolderHasAccounts(host.Documents, host.Profile, host.AppData))
                folders.Add(host.Documents);
            return folders;
        }

        public static UpgradeInventory Take(string target, IEnumerable<string> candidates)
        {
            // The target is read first. An unreadable target counts as version 6 (see ContentOf)
            // and is therefore merged.
            var targetContent = ContentOf(target);
            // every candidate once, apart from the target, and only those that hold
            // version 6 data with accounts
            var sources = candidates.Where(c => !string.IsNullOrWhiteSpace(c) && !Global.IsSameFolder(c, target)).Distinct(StringComparer.OrdinalIgnoreCase)
                .Where(c => ContentOf(c) == DataFolderContent.Version6 && Global.FolderHasAccounts(c)).ToList();
            // Order of the merge: the target first when it is version 6, then the candidates in
            // the order given.
            var merged = new List<string>();
            var leftAsTheyAre = new List<string>();
            // A current target takes part in no merge; the candidates are only reported as left as
            // they are.
            if (targetContent is DataFolderContent.Current)
                leftAsTheyAre.AddRange(sources);
            else
            {
                // a version 6 target is merged along with the candidates
                if (targetContent == DataFolderContent.Version6)
                    merged.Add(target);
                merged.AddRange(sources);
            }

            // With a current target, merged is empty and the comparison runs on no folders.
            var data = DataRescue.Compare(merged);
            // what the account lists of the merged folders reference
            var missing = new List<string>();
            var outside = new List<string>();
            foreach (string folder in merged)
            {
                // A folder whose account list cannot be read stays in the merge, but its missing
                // and outside accounts go unreported.
                try
                {
                    Global.ListedAccounts listed = Global.ResolveAccountList(folder);
                    missing.AddRange(listed.Missing);
                    // also the accounts' own folders - the merge copies them too
                    outside.AddRange(listed.Found.Where(p =>
                        !merged.Any(f => Global.IsSameFolder(Path.GetDirectoryName(p), f))));
                }
                catch (Exception e) when (e is IOException or UnauthorizedAccessException or XmlException)
                {
                    // an unreadable account list is skipped
                }
            }
            // Two merged folders can list the same account file; duplicates are dropped ignoring
            // case, like the folder comparisons.
            return new UpgradeInventory(target, targetContent, merged, leftAsTheyAre, data, outside.Distinct(StringComparer.OrdinalIgnoreCase).ToList(), missing.Distinct(StringComparer.OrdinalIgnoreCase).ToList());
        }

        /// <summary>
        /// What sits in a folder - an unreadable folder (permissions, bad XML) counts as
        /// version 6.
        /// </summary>
        private static DataFolderContent ContentOf(string folder)
        {
            // Take still requires accounts in a candidate, so an unreadable candidate is only kept
            // when FolderHasAccounts finds some.
            try { return Global.ReadDataFolder(folder); }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException or XmlException) { return DataFolderContent.Version6; }
        }
    }
}
