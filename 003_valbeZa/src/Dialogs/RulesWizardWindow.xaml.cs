using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using calraFen;
using calraFen.Rules;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// Builds a rule from the parts the rule master offers: the conditions that must hold, the actions
    /// taken, and the exceptions that stop it. A part's value is set by clicking it.
    /// </summary>
    public partial class RulesWizardWindow : Window
    {
        /// <summary>One part the master offers, with the copy the rule has of it once chosen.</summary>
        sealed class Choice
        {
            public required RulePart Offered { get; init; }
            public RulePart? Chosen { get; set; }
            public required CheckBox Box { get; init; }
        }

        readonly List<Choice> _conditions = new();
        readonly List<Choice> _actions = new();
        readonly List<Choice> _exceptions = new();
        Rule _rule = new();

        /// <summary>
        /// ??= keeps a handler that was already set. The static constructor runs once, before the
        /// first wizard is created.
        /// </summary>
        static RulesWizardWindow()
        {
            // The rule parts ask for their values through these.
            RuleDialogs.ShowValueInput ??= (sender, values, multi) =>
            {
                var input = new ValueInputWindow(values, multi) { Owner = sender as Window };
                // A cancelled dialog hands back null; the ! only silences the nullable warning.
                return input.ShowDialog() == true ? input.Values : null!;
            };
            RuleDialogs.ShowTagInput ??= (sender, values, multi) =>
            {
                var input = new TagInputWindow(values, multi) { Owner = sender as Window };
                return input.ShowDialog() == true ? input.Values : null!;
            };
        }

        public RulesWizardWindow()
        {
            InitializeComponent();
        }

        /// <summary>The rule as the person built it; read after <see cref="SetupRule"/> answered true.</summary>
        public Rule Rule => _rule;

        /// <summary>
        /// Shows the wizard for a new rule (<paramref name="rule"/> null) or a copy of an existing one.
        /// True when the person accepted the rule.
        /// </summary>
        public bool? SetupRule(Window? owner, Rule master, Rule? rule)
        {
            Owner = owner;
            // The wizard edits a clone. The caller takes Rule only after the dialog answered true.
            _rule = rule != null ? (Rule)rule.Clone() : new Rule();

            Fill(ConditionsPanel, _conditions, master.Conditions, _rule.Conditions);
            Fill(ActionsPanel, _actions, master.Actions, _rule.Actions);
            Fill(ExceptionsPanel, _exceptions, master.Exceptions, _rule.Exceptions);

            NameBox.Text = _rule.Name;
            ManualBox.IsChecked = _rule.EnabledManual;
            ImportBox.IsChecked = _rule.EnabledFileImport;
            DownloadBox.IsChecked = _rule.EnabledDownload;
            return ShowDialog();
        }

        /// <summary>
        /// Applies the rule to the entries of the current account, after asking, and says how many it changed.
        /// </summary>
        public static void ExecuteRule(Rule rule)
        {
            if (MessageBox.Show(string.Format(Properties.Resources.ExecuteRuleQuestions, rule.Name), Properties.Resources.RulesWizardTitle,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            // The count is shown even when it is zero. Data is reported as written only when at
            // least one entry changed.
            int changed = Global.ExecuteRule(rule);
            if (changed > 0)
                Global.OnDataWritten("entries");
            MessageBox.Show(string.Format(Properties.Resources.RuleExecutedDescription, changed), Properties.Resources.RuleExecuted,
                MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Each offered part is matched to the rule's part by TextFormat. Ok_Click rebuilds the
        /// lists from these choices alone, so a part of the rule that the master does not offer is
        /// dropped on OK.
        /// </summary>
        void Fill<T>(StackPanel panel, List<Choice> choices, RuleParts<T> offered, RuleParts<T> present) where T : RulePart
        {
            foreach (var part in offered)
            {
                var choice = new Choice { Offered = part, Chosen = present.FindByFormat(part.TextFormat), Box = new CheckBox() };
                // IsChecked is set before the handlers are attached, so filling the panel creates
                // no copies.
                choice.Box.IsChecked = choice.Chosen != null;
                choice.Box.Checked += (_, _) =>
                {
                    // A part that is already chosen keeps its copy and value.
                    if (choice.Chosen != null)
                        return;
                    choice.Chosen = (RulePart)choice.Offered.Clone();
                    Show(choice, (TextBlock)choice.Box.Content);
                };
                // Unchecking discards the copy with its value; checking again starts from the
                // offered part.
                choice.Box.Unchecked += (_, _) => choice.Chosen = null;

                var text = new TextBlock { TextWrapping = TextWrapping.Wrap };
                choice.Box.Content = text;
                Show(choice, text);
                choices.Add(choice);
                panel.Children.Add(choice.Box);
            }
        }

        /// <summary>The part's text with its value as a link that asks for a new one.</summary>
        void Show(Choice choice, TextBlock text)
        {
            var part = choice.Chosen ?? choice.Offered;
            var format = part.TextFormat;
            var start = part.ValueStart;
            text.Inlines.Clear();
            // A negative ValueStart means the part has no value to set, so it shows as plain text.
            if (start < 0)
            {
                text.Inlines.Add(new Run(part.Text));
                return;
            }

            var link = new Hyperlink(new Run(part.ValueText));
            link.Click += (_, _) =>
            {
                // Checking first runs the Checked handler, which creates Chosen when it is
                // missing, so the ! below holds.
                choice.Box.IsChecked = true;
                if (choice.Chosen!.UpdateValue(this))
                    Show(choice, text);
            };
            text.Inlines.Add(new Run(format.Substring(0, start)));
            text.Inlines.Add(link);
            // The value placeholder takes three characters. With ValueStart 5 the text is
            // format[0..5), then the link, then format from index 8.
            text.Inlines.Add(new Run(format.Substring(start + 3)));
        }

        void Ok_Click(object sender, RoutedEventArgs e)
        {
            // A rule needs at least one condition, one action and a non-blank name; exceptions may
            // be empty.
            if (!_conditions.Any(c => c.Chosen != null) || !_actions.Any(c => c.Chosen != null) || string.IsNullOrWhiteSpace(NameBox.Text))
            {
                MessageBox.Show(this, Properties.Resources.MissingSelection, Properties.Resources.RulesWizardTitle,
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The lists are rebuilt in the master's order from the checked choices only.
            _rule.Conditions = new RuleConditions();
            _rule.Conditions.AddRange(_conditions.Where(c => c.Chosen != null).Select(c => (RuleCondition)c.Chosen!));
            _rule.Actions = new RuleActions();
            _rule.Actions.AddRange(_actions.Where(c => c.Chosen != null).Select(c => (RuleAction)c.Chosen!));
            _rule.Exceptions = new RuleConditions();
            _rule.Exceptions.AddRange(_exceptions.Where(c => c.Chosen != null).Select(c => (RuleCondition)c.Chosen!));
            _rule.Name = NameBox.Text.Trim();
            _rule.EnabledManual = ManualBox.IsChecked == true;
            _rule.EnabledFileImport = ImportBox.IsChecked == true;
            _rule.EnabledDownload = DownloadBox.IsChecked == true;
            // Marked changed only after every field has been written.
            _rule.MarkChanged();

            // The rule runs while the wizard is still open, before DialogResult closes it.
            if (ExecuteNowBox.IsChecked == true)
                ExecuteRule(_rule);
            DialogResult = true;
        }
    }
}
