// Stands in for WizardForm of the product maker's bralevoLib library (the base of its wizards), which no package registry serves.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace bralevoLib;

/// <summary>
/// The base of a wizard: its pages are the tab pages of <see cref="_oMainTabControl"/>, gone through with
/// Back and Next and closed with Finish. A page is left forward only when <see cref="ValidatePage"/>
/// allows it; <see cref="ActivatePage"/> is called for each page shown. The title shows
/// <see cref="BaseTitle"/> and the text of the page.
/// </summary>
public class WizardForm : bralevoForm
{
    protected TabControl _oMainTabControl;
    protected Button _oFinishBtn;
    protected Button _oNextBtn;
    protected Button _oPreviousBtn;
    protected Button _oCancelBtn;
    protected Line line1;

    private readonly Panel buttonPanel;
    private bool navigating;
    private string baseTitle = "";

    public WizardForm()
    {
        _oMainTabControl = new TabControl { Dock = DockStyle.Fill, Name = "_oMainTabControl" };
        line1 = new Line { Dock = DockStyle.Bottom, Height = 8, Expandable = false, Name = "line1" };
        buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 36 };
        _oPreviousBtn = new Button { Name = "_oPreviousBtn", Text = "< Zurück", Anchor = AnchorStyles.Top | AnchorStyles.Right };
        _oNextBtn = new Button { Name = "_oNextBtn", Text = "Weiter >", Anchor = AnchorStyles.Top | AnchorStyles.Right };
        _oFinishBtn = new Button { Name = "_oFinishBtn", Text = "Fertigstellen", Anchor = AnchorStyles.Top | AnchorStyles.Right };
        _oCancelBtn = new Button { Name = "_oCancelBtn", Text = "Abbrechen", Anchor = AnchorStyles.Top | AnchorStyles.Right, DialogResult = DialogResult.Cancel };

        int x = buttonPanel.Width - 8;
        foreach (Button button in new[] { _oCancelBtn, _oFinishBtn, _oNextBtn, _oPreviousBtn })
        {
            x -= button.Width + 6;
            button.Location = new Point(x, 6);
            buttonPanel.Controls.Add(button);
        }

        Controls.Add(_oMainTabControl);
        Controls.Add(line1);
        Controls.Add(buttonPanel);
        CancelButton = _oCancelBtn;

        _oPreviousBtn.Click += (sender, e) => GoTo(_oMainTabControl.SelectedIndex - 1);
        _oNextBtn.Click += (sender, e) =>
        {
            if (ValidatePage(_oMainTabControl.SelectedIndex))
            {
                GoTo(_oMainTabControl.SelectedIndex + 1);
            }
        };
        _oFinishBtn.Click += (sender, e) =>
        {
            if (ValidatePage(_oMainTabControl.SelectedIndex))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        };
        // The pages are changed by the buttons only.
        _oMainTabControl.Selecting += (sender, e) => e.Cancel = !navigating;
    }

    /// <summary>The title of the wizard, followed by the text of the page shown.</summary>
    [DefaultValue("")]
    public string BaseTitle
    {
        get => baseTitle;
        set
        {
            baseTitle = value ?? "";
            UpdateState();
        }
    }

    /// <summary>Called when the page with the given number is shown.</summary>
    protected virtual void ActivatePage(int piPageNumber)
    {
    }

    /// <summary>Whether the page with the given number may be left forward (or the wizard finished on it).</summary>
    protected virtual bool ValidatePage(int piPageNumber) => true;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (_oMainTabControl.TabCount > 0)
        {
            GoTo(0);
        }
    }

    private void GoTo(int page)
    {
        if (page < 0 || page >= _oMainTabControl.TabCount)
        {
            return;
        }
        navigating = true;
        try
        {
            _oMainTabControl.SelectedIndex = page;
        }
        finally
        {
            navigating = false;
        }
        ActivatePage(page);
        UpdateState();
    }

    private void UpdateState()
    {
        int page = _oMainTabControl.SelectedIndex;
        bool last = page == _oMainTabControl.TabCount - 1;
        _oPreviousBtn.Enabled = page > 0;
        _oNextBtn.Enabled = !last;
        _oFinishBtn.Enabled = last;
        AcceptButton = last ? _oFinishBtn : _oNextBtn;
        Text = page >= 0 && _oMainTabControl.SelectedTab != null && _oMainTabControl.SelectedTab.Text.Length > 0
            ? baseTitle + " - " + _oMainTabControl.SelectedTab.Text
            : baseTitle;
    }
}
