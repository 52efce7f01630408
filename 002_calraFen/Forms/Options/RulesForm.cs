/*
 * Holds a private list of cloned rules that the options page edits. Initialize must run first to
 * copy the program's rules and reset Changed. Edit and delete change only this copy and set
 * Changed. Close(true) passes the copy to Global.SetRules only when something changed. Close
 * always returns true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using calraFen.Rules;
using calraFen.Rules.Forms;

namespace calraFen.Options
{
    /// <summary>
    /// The rules page of the options: the automated rules, made, edited and deleted on a copy that
    /// becomes the program's rules when the options are confirmed.
    /// </summary>
    public class RulesForm : UserControl
    {
        private readonly ListBox lbRules;
        private readonly Button btnEdit;
        private readonly Button btnDelete;
        /// <summary>
        /// The working copy. Its order matches the list box items one to one, so a list box index
        /// is also an index into this list.
        /// </summary>
        private List<Rule> rules = new List<Rule>();

        public RulesForm()
        {
            lbRules = new ListBox { Dock = DockStyle.Fill };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, AutoSize = true };
            var btnNew = new Button { Text = Properties.Resources.NewRule, AutoSize = true };
            btnEdit = new Button { Text = "Bearbeiten", AutoSize = true };
            btnDelete = new Button { Text = "Löschen", AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btnNew, btnEdit, btnDelete });
            Controls.Add(lbRules);
            Controls.Add(buttons);

            // Index -1 marks a new rule that is appended on OK.
            btnNew.Click += (sender, e) => Edit(new Rule(), -1);
            btnEdit.Click += (sender, e) => Edit((Rule)lbRules.SelectedItem!, lbRules.SelectedIndex);
            lbRules.DoubleClick += (sender, e) =>
            {
                // A double click can land on empty space with nothing selected, so the index is
                // checked here, unlike the Edit button.
                if (lbRules.SelectedIndex > -1)
                {
                    Edit((Rule)lbRules.SelectedItem!, lbRules.SelectedIndex);
                }
            };
            // No selection check is needed here: CheckButtons disables Delete whenever nothing is
            // selected.
            btnDelete.Click += (sender, e) =>
            {
                rules.RemoveAt(lbRules.SelectedIndex);
                Changed = true;
                // After a delete nothing stays selected, which also disables Edit and Delete
                // again.
                ShowList(-1);
            };
            lbRules.SelectedIndexChanged += (sender, e) => CheckButtons();
        }

        /// <summary>Whether a rule was made, edited or deleted.</summary>
        internal bool Changed { get; private set; }

        /// <summary>Shows a copy of the program's rules.</summary>
        internal void Initialize()
        {
            // The rules are cloned so that edits made before a cancel never reach the program's
            // rules. A null rule set starts an empty list.
            rules = (Global.AutomatedRules ?? new List<Rule>()).Select(r => (Rule)r.Clone()).ToList();
            Changed = false;
            ShowList(-1);
        }

        /// <summary>With <paramref name="save"/>, the edited rules become the program's rules.</summary>
        public bool Close(bool save)
        {
            if (save && Changed)
            {
                Global.SetRules(rules);
            }
            return true;
        }

        private void Edit(Rule rule, int index)
        {
            var wizard = new RulesWizard();
            if (wizard.SetupRule(this, Global.RuleMaster(), rule) == DialogResult.OK)
            {
                if (index < 0)
                {
                    rules.Add(wizard.Rule);
                    // The new rule is selected after the list is rebuilt, e.g. with 3 rules it
                    // lands at index 3.
                    index = rules.Count - 1;
                }
                else
                {
                    rules[index] = wizard.Rule;
                }
                Changed = true;
                ShowList(index);
            }
        }

        private void ShowList(int selected)
        {
            lbRules.Items.Clear();
            lbRules.Items.AddRange(rules.Cast<object>().ToArray());
            // A selection past the end falls back to -1, i.e. no selection.
            lbRules.SelectedIndex = selected < lbRules.Items.Count ? selected : -1;
            CheckButtons();
        }

        private void CheckButtons()
        {
            btnEdit.Enabled = btnDelete.Enabled = lbRules.SelectedIndex > -1;
        }
    }
}
