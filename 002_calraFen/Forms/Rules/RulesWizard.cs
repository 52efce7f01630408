/*
 * Edits a clone of the given rule in a modal dialog. SetupRule fills the fields and two checked
 * lists, shows the dialog, and only on OK writes the fields back into Rule. The caller reads the
 * result from Rule. On cancel, Rule is the unchanged clone and the caller's rule is never touched.
 */
using System.Linq;
using System.Windows.Forms;

namespace calraFen.Rules.Forms
{
    /// <summary>
    /// Sets up a rule: its name, when it applies, and its conditions and actions, chosen among the
    /// rule's own and those the rule master offers.
    /// </summary>
    public class RulesWizard : Form
    {
        private readonly TextBox tbName;
        private readonly CheckBox cbManual;
        private readonly CheckBox cbFileImport;
        private readonly CheckBox cbDownload;
        private readonly CheckedListBox clbConditions;
        private readonly CheckedListBox clbActions;

        public RulesWizard()
        {
            TableLayoutPanel table = DialogLayout.Fields(this, "Regel");
            tbName = DialogLayout.Add(table, "Name", new TextBox());
            cbManual = DialogLayout.Add(table, "Anwenden", new CheckBox { Text = "bei manueller Eingabe", AutoSize = true });
            cbFileImport = DialogLayout.Add(table, string.Empty, new CheckBox { Text = "beim Dateiimport", AutoSize = true });
            cbDownload = DialogLayout.Add(table, string.Empty, new CheckBox { Text = "beim Kontoauszugsabruf", AutoSize = true });
            clbConditions = DialogLayout.Add(table, "Bedingungen", new CheckedListBox { Width = Global.ScaleX(400), Height = Global.ScaleY(120), CheckOnClick = true });
            clbActions = DialogLayout.Add(table, "Aktionen", new CheckedListBox { Width = Global.ScaleX(400), Height = Global.ScaleY(100), CheckOnClick = true });
            DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel));
            // Rule starts non-null so the property is set even before SetupRule runs.
            Rule = new Rule();
        }

        /// <summary>The rule as set up.</summary>
        public Rule Rule { get; private set; }

        /// <summary>
        /// Shows the rule; the conditions and actions of <paramref name="master"/> that it lacks are
        /// offered unchecked. On OK, <see cref="Rule"/> holds the rule with the checked ones.
        /// </summary>
        public DialogResult SetupRule(IWin32Window owner, Rule master, Rule rule)
        {
            // Cloning keeps the caller's rule intact if the dialog is cancelled.
            Rule = (Rule)rule.Clone();
            tbName.Text = Rule.Name;
            cbManual.Checked = Rule.EnabledManual;
            cbFileImport.Checked = Rule.EnabledFileImport;
            cbDownload.Checked = Rule.EnabledDownload;
            Offer(clbConditions, Rule.Conditions.Cast<RulePart>(), master.Conditions.Cast<RulePart>());
            Offer(clbActions, Rule.Actions.Cast<RulePart>(), master.Actions.Cast<RulePart>());

            DialogResult result = ShowDialog(owner);
            if (result == DialogResult.OK)
            {
                Rule.Name = tbName.Text.Trim();
                Rule.EnabledManual = cbManual.Checked;
                Rule.EnabledFileImport = cbFileImport.Checked;
                Rule.EnabledDownload = cbDownload.Checked;
                Rule.Conditions.Clear();
                // Conditions are rebuilt from the checked items in list order. The rule's own
                // parts come first, then newly checked master parts. Each is cast back from
                // RulePart to its concrete type.
                Rule.Conditions.AddRange(clbConditions.CheckedItems.Cast<Part>().Select(p => (RuleCondition)p.Value));
                Rule.Actions.Clear();
                Rule.Actions.AddRange(clbActions.CheckedItems.Cast<Part>().Select(p => (RuleAction)p.Value));
                // Marked changed on every OK, even when nothing was altered.
                Rule.MarkChanged();
            }
            return result;
        }

        /// <summary>
        /// Fills a list with the rule's own parts checked, then the offered parts unchecked. For
        /// example, own A and offered A and B give A checked and B unchecked.
        /// </summary>
        private static void Offer(CheckedListBox list, System.Collections.Generic.IEnumerable<RulePart> own, System.Collections.Generic.IEnumerable<RulePart> offered)
        {
            list.Items.Clear();
            foreach (RulePart part in own)
            {
                list.Items.Add(new Part(part), true);
            }
            // Parts count as already present by equal Text, so an offered part with the same text
            // as an own one is not listed twice.
            foreach (RulePart part in offered.Where(o => !own.Any(p => p.Text == o.Text)))
            {
                // Offered parts are cloned so that a checked part added to the rule is not the
                // master's own object.
                list.Items.Add(new Part((RulePart)part.Clone()), false);
            }
        }

        // A condition or action in a list, shown by its text.
        private sealed class Part
        {
            public Part(RulePart value)
            {
                Value = value;
            }

            public RulePart Value { get; }

            /// <summary>
            /// The list boxes display items by ToString, so this wrapper shows a part by its Text.
            /// </summary>
            public override string ToString() => Value.Text;
        }
    }
}
