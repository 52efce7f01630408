// Stands in for bralevoCompleteTextBox of the product maker's PopupTest library (the tag box of its screens), which no package registry serves.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PopupTest;

/// <summary>
/// A text box for a list of values separated by commas (the tags of an entry) that completes each
/// value from <see cref="AutoCompleteCustomSource"/>.
/// </summary>
public class bralevoCompleteTextBox : TextBox
{
    private StringCollection source = new();

    /// <summary>The values offered for completion.</summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new StringCollection AutoCompleteCustomSource
    {
        get => source;
        set
        {
            source = value ?? new StringCollection();
            FillSuggestions();
        }
    }

    /// <summary>Prepares the box: completion of the value being typed from the source.</summary>
    public void Initialize()
    {
        AutoCompleteMode = AutoCompleteMode.Suggest;
        AutoCompleteSource = AutoCompleteSource.CustomSource;
        FillSuggestions();
    }

    /// <summary>The values of the box: its text split at the commas, trimmed, without empty ones and repeats.</summary>
    public StringCollection GetValues()
    {
        var values = new StringCollection();
        foreach (string value in Text.Split(',').Select(v => v.Trim()).Where(v => v.Length > 0))
        {
            if (!values.Contains(value))
            {
                values.Add(value);
            }
        }
        return values;
    }

    /// <summary>Shows the values, separated by commas.</summary>
    public void SetValues(StringCollection values)
    {
        Text = string.Join(", ", values.Cast<string>());
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        FillSuggestions();
    }

    // The suggestions complete the last value: each is the text up to the last comma followed by a value of the source.
    private void FillSuggestions()
    {
        int comma = Text.LastIndexOf(',');
        string prefix = comma < 0 ? "" : Text.Substring(0, comma + 1) + " ";
        var suggestions = new AutoCompleteStringCollection();
        foreach (string? value in source)
        {
            if (value != null)
            {
                suggestions.Add(prefix + value);
            }
        }
        base.AutoCompleteCustomSource = suggestions;
    }
}
