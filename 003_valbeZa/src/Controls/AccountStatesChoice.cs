using System.Windows;
using System.Windows.Controls;
using calraFen.Storage;

namespace valbeZa.Controls;

/// <summary>
/// The person's answer where one account exists in several folders in states that differ: which
/// folder's state to keep, and for which accounts to keep every state as an account of its own.
/// </summary>
internal sealed class AccountStatesChoice
{
    private readonly DataRescue _data;
    private readonly string _target;
    private readonly Func<string, string> _label;
    private readonly Dictionary<string, string> _sources = new(StringComparer.OrdinalIgnoreCase);
    private readonly HashSet<string> _keepBoth = new(StringComparer.Ordinal);

    /// <param name="data">The accounts of the folders, compared.</param>
    /// <param name="target">The folder the accounts are brought into; it wins a tie.</param>
    /// <param name="label">How a folder is named to the person.</param>
    public AccountStatesChoice(DataRescue data, string target, Func<string, string> label)
    {
        _data = data;
        _target = target;
        _label = label;
        // Every differing account starts with its proposed folder. This means Sources holds an
        // answer even if the person changes nothing, and Build can index _sources directly.
        foreach (var account in Differing)
            _sources[account.Key] = data.ProposedSource(account, target);
    }

    /// <summary>The accounts with states that differ: the ones there is something to choose for.</summary>
    private IEnumerable<DataRescue.Account> Differing => _data.Accounts.Where(a => a.Versions.Count > 1 && !a.AllIdentical);

    /// <summary>Whether there is anything for the person to decide.</summary>
    public bool HasChoice => Differing.Any();

    /// <summary>The folder chosen per account (<see cref="DataRescue.Account.Key"/>).</summary>
    public IReadOnlyDictionary<string, string> Sources => _sources;

    /// <summary>The accounts (by key) whose states are all kept, each as an account of its own.</summary>
    public IReadOnlySet<string> KeepBoth => _keepBoth;

    /// <summary>The folder an account is taken from, as the person knows it.</summary>
    public string SourceOf(DataRescue.Account account)
        => _label(_sources.TryGetValue(account.Key, out var folder) ? folder : _data.ProposedSource(account, _target));

    /// <summary>The choice as controls: one group of options per account with differing states.</summary>
    public UIElement Build()
    {
        var panel = new StackPanel();
        var canKeepBoth = false;
        foreach (var account in Differing)
        {
            panel.Children.Add(new TextBlock
            {
                Text = string.Format(Properties.Resources.CheckCompareAccount, account.Name),
                FontWeight = FontWeights.SemiBold,
                Margin = new Thickness(0, 10, 0, 4),
                TextWrapping = TextWrapping.Wrap,
            });

            // All folders are listed, so a folder lacking the account shows a "missing" line
            // instead of an option.
            foreach (var folder in _data.Folders)
            {
                if (!account.Versions.TryGetValue(folder, out var version))
                {
                    panel.Children.Add(new TextBlock
                    {
                        Text = string.Format(Properties.Resources.CheckCompareMissing, _label(folder)),
                        Margin = new Thickness(20, 2, 0, 2),
                        TextWrapping = TextWrapping.Wrap,
                    });
                    continue;
                }

                // GroupName keeps each account's options exclusive within the one shared panel. An
                // unreadable state is shown but cannot be chosen.
                var option = new RadioButton
                {
                    GroupName = account.Key,
                    Content = new TextBlock { Text = _label(folder) + " – " + Describe(version), TextWrapping = TextWrapping.Wrap },
                    IsChecked = string.Equals(_sources[account.Key], folder, StringComparison.OrdinalIgnoreCase),
                    IsEnabled = !version.Unreadable,
                    Margin = new Thickness(12, 2, 0, 2),
                };
                var chosen = folder;
                // Only Checked is handled: checking another option in the group overwrites the
                // entry.
                option.Checked += (_, _) => _sources[account.Key] = chosen;
                panel.Children.Add(option);
            }

            if (_data.CanKeepBoth(account))
            {
                canKeepBoth = true;
                var keep = new CheckBox
                {
                    Content = Properties.Resources.UpgradeKeepBoth,
                    ToolTip = Properties.Resources.UpgradeKeepBothHint,
                    Margin = new Thickness(12, 4, 0, 2),
                };
                // KeepBoth changes only through these handlers, and the boxes start unchecked, so
                // it starts empty.
                keep.Checked += (_, _) => _keepBoth.Add(account.Key);
                keep.Unchecked += (_, _) => _keepBoth.Remove(account.Key);
                panel.Children.Add(keep);
            }
        }

        // The heading and hint are added once, after all groups, and only when some account can
        // keep both.
        if (canKeepBoth)
        {
            panel.Children.Add(new TextBlock
            {
                Text = Properties.Resources.UpgradeKeepBothHeading,
                FontWeight = FontWeights.SemiBold,
                Margin = new Thickness(0, 14, 0, 4),
            });
            panel.Children.Add(new TextBlock { Text = Properties.Resources.UpgradeKeepBothHint, TextWrapping = TextWrapping.Wrap });
        }

        return panel;
    }

    /// <summary>What a folder's state of the account is: unreadable, protected, without entries, or its last entry.</summary>
    private static string Describe(AccountFileSummary version)
        => version.Unreadable ? Properties.Resources.CheckCompareUnreadable
            : version.Encrypted ? Properties.Resources.CheckCompareEncrypted
            : version.LastEntry is { } last ? string.Format(Properties.Resources.CheckCompareEntries, last)
            : Properties.Resources.CheckCompareNoEntries;
}
