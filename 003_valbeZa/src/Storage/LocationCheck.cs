/*
 * Decides whether a folder can serve as the data folder, collecting blocking problems in Problems
 * and informational messages in Notes. Run resolves the path and classifies it, then stops at an
 * outright refusal. Otherwise it either stops to ask about a OneDrive or protected location that
 * has not yet been accepted, or it probes writability and then checks packaged-app redirection,
 * drive type and any existing data. Passed is true only when no question is pending and no problem
 * was recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using calraFen;
using calraFen.Storage;

namespace valbeZa.Storage
{
    internal sealed class LocationCheck
    {
        private readonly LocationVerdict _verdict;

        public List<string> Problems { get; } = new List<string>();
        public List<string> Notes { get; } = new List<string>();

        private LocationCheck(string resolved, LocationVerdict verdict)
        {
            Resolved = resolved;
            _verdict = verdict;
        }

        public string Resolved { get; }

        public bool AsksAboutOneDrive { get; private set; }

        public bool AsksAboutProtected { get; private set; }

        /// <summary>
        /// A pending OneDrive or protected question counts as not passed even when Problems is
        /// empty; calling Run with accepted set to true skips both questions.
        /// </summary>
        public bool Passed => !AsksAboutOneDrive && !AsksAboutProtected && Problems.Count == 0;

        /// <summary>
        /// Maps only the verdicts that accepting cannot override to their message. Null means no
        /// outright refusal, which includes OneDrive and Protected, since Run handles those
        /// separately.
        /// </summary>
        private static string Refusal(LocationVerdict verdict)
        {
            switch (verdict)
            {
                case LocationVerdict.Redirected:
                    return Properties.Resources.LocationRedirected;
                case LocationVerdict.SystemFolder:
                    return Properties.Resources.LocationSystemFolder;
                case LocationVerdict.Temporary:
                    return Properties.Resources.LocationTemporary;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each problem stores the step name and its reason joined by a newline.
        /// </summary>
        private void Fail(string step, string reason)
        {
            Problems.Add(step + Environment.NewLine + reason);
        }

        public static LocationCheck Run(string folder, bool accepted)
        {
            string resolved = WindowsFolders.Resolve(folder);
            LocationCheck check = new LocationCheck(resolved, LocationRules.Classify(resolved, WindowsFolders.Known()));

            // Refusals are checked before accepted is looked at, so a redirected, system or
            // temporary folder fails at once and no other check runs.
            string refusal = Refusal(check._verdict);
            if (refusal != null)
            {
                check.Fail(Properties.Resources.LocationCheckSuitable, refusal);
                return check;
            }

            if (check._verdict == LocationVerdict.OneDrive && !accepted)
            {
                check.AsksAboutOneDrive = true;
                return check;
            }

            // An unaccepted protected location is probed before the question is raised. The user
            // is asked only when the folder is actually writable; a failing probe becomes a
            // problem instead of a question.
            if (check._verdict == LocationVerdict.Protected && !accepted)
            {
                string problem = check.Probe();
                if (problem != null)
                {
                    check.Fail(Properties.Resources.LocationCheckSuitable, Properties.Resources.LocationProtected + Environment.NewLine + problem);
                }
                else
                {
                    check.AsksAboutProtected = true;
                }
                return check;
            }

            // Past this point any OneDrive or protected location has been accepted, so a note
            // records that it was kept and the normal checks follow.
            if (check._verdict == LocationVerdict.OneDrive)
            {
                check.Notes.Add(Properties.Resources.LocationOneDriveKept);
            }
            else if (check._verdict == LocationVerdict.Protected)
            {
                check.Notes.Add(Properties.Resources.LocationProtectedKept);
            }

            // If the write probe fails, the remaining checks are skipped, so only the write
            // failure is reported.
            if (!check.CheckWritable())
                return check;

            check.CheckRedirection();
            check.CheckDrive();
            check.CheckExistingData();

            return check;
        }

        private bool CheckWritable()
        {
            string problem = Probe();
            if (problem != null)
            {
                Fail(Properties.Resources.CheckFolderWritable,
                    Properties.Resources.LocationNotWritable + Environment.NewLine + problem);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the message of the exception that CheckDataFolder reports, or null when it
        /// reports none. Existence is recorded beforehand because the check may leave the folder
        /// created. If the folder did not exist before and is empty now, it is removed so that
        /// checking leaves nothing behind. Delete failures are ignored.
        /// </summary>
        private string Probe()
        {
            bool existed = Directory.Exists(Resolved);
            IStorageProvider storage = new WindowsStorageProvider();
            Exception bad = global::calraFen.Global.CheckDataFolder(storage, Resolved, true);
            if (!existed)
            {
                try
                {
                    if (Directory.Exists(Resolved) && !Directory.EnumerateFileSystemEntries(Resolved).Any())
                        Directory.Delete(Resolved);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                }
            }
            return bad?.Message;
        }

        private void CheckRedirection()
        {
            // Redirection only applies inside a packaged app, and RedirectedTo probes by writing
            // inside the folder, so a missing folder is skipped.
            if (!PackagedAppData.IsPackaged || !Directory.Exists(Resolved))
                return;

            string actual = PackagedAppData.RedirectedTo(Resolved);
            if (actual != null)
            {
                Fail(Properties.Resources.LocationCheckRedirection,
                    string.Format(Properties.Resources.LocationRedirectedTo, actual));
            }
        }

        private void CheckDrive()
        {
            // Removable and network drives only add a note; every other drive type adds nothing.
            DriveType drive = WindowsFolders.DriveTypeOf(Resolved);
            if (drive == DriveType.Removable)
            {
                Notes.Add(Properties.Resources.LocationRemovable);
                return;
            }
            if (drive == DriveType.Network)
            {
                Notes.Add(Properties.Resources.LocationNetwork);
            }
        }

        private void CheckExistingData()
        {
            DataFolderContent content;
            try
            {
                // I/O, access and malformed-XML errors while reading become a data problem instead
                // of propagating out of Run.
                content = global::calraFen.Global.ReadDataFolder(Resolved);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is XmlException)
            {
                Fail(Properties.Resources.LocationCheckData,
                    Properties.Resources.LocationDataUnreadable + Environment.NewLine + ex.Message);
                return;
            }

            // Only data newer than this program fails. Current and Version6 data each add a note,
            // and any other content value adds nothing.
            if (content == DataFolderContent.Newer)
            {
                Fail(Properties.Resources.LocationCheckData, Properties.Resources.DataTooNew);
            }
            else if (content == DataFolderContent.Current)
            {
                Notes.Add(Properties.Resources.LocationDataCurrent);
            }
            else if (content == DataFolderContent.Version6)
            {
                Notes.Add(Properties.Resources.LocationDataEarlier);
            }
        }
    }
}
