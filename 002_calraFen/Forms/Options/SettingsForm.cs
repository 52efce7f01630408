using System;
using System.Windows.Forms;

namespace calraFen.Options
{
    /// <summary>
    /// The general page of the options: the settings of the entry list and the entry fields and the
    /// reminders, written to the settings when the options are confirmed.
    /// </summary>
    public class SettingsForm : UserControl
    {
        private readonly (CheckBox Box, Func<calraFenSettings, bool> Get, Action<calraFenSettings, bool> Set)[] options;

        public SettingsForm()
        {
            options = new (CheckBox, Func<calraFenSettings, bool>, Action<calraFenSettings, bool>)[]
            {
                (new CheckBox { Text = "Zeilen der Buchungsliste abwechselnd einfärben" }, s => s.UseAlternatingRowColor, (s, v) => s.UseAlternatingRowColor = v),
                (new CheckBox { Text = "Buchungsliste nach der Sortierspalte gruppieren" }, s => s.ListGrouping, (s, v) => s.ListGrouping = v),
                (new CheckBox { Text = "Einnahmen und Ausgaben getrennt eingeben" }, s => s.SplitInput, (s, v) => s.SplitInput = v),
                (new CheckBox { Text = "Einnahme oder Ausgabe nach der Kategorie wählen" }, s => s.ChangeByCategory, (s, v) => s.ChangeByCategory = v),
                (new CheckBox { Text = "Auf neue Versionen hinweisen" }, s => s.UpdateInfo, (s, v) => s.UpdateInfo = v),
                (new CheckBox { Text = "An Spenden erinnern" }, s => s.DonateInfo, (s, v) => s.DonateInfo = v),
            };
            var list = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            foreach (var option in options)
            {
                option.Box.AutoSize = true;
                list.Controls.Add(option.Box);
            }
            Controls.Add(list);
        }

        /// <summary>Whether a setting was changed by the last <see cref="Close"/>.</summary>
        internal bool Changed { get; private set; }

        /// <summary>Shows the current settings.</summary>
        internal void Initialize()
        {
            foreach (var option in options)
            {
                option.Box.Checked = option.Get(Global.Settings!);
            }
            Changed = false;
        }

        /// <summary>With <paramref name="save"/>, takes the changed settings over; they are written with the settings.</summary>
        public bool Close(bool save)
        {
            if (!save)
            {
                return true;
            }
            foreach (var option in options)
            {
                if (option.Get(Global.Settings!) != option.Box.Checked)
                {
                    option.Set(Global.Settings!, option.Box.Checked);
                    Changed = true;
                }
            }
            return true;
        }
    }
}
