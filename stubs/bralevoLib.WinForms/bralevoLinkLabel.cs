// Stands in for bralevoLinkLabel of the product maker's bralevoLib library, which no package registry serves.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace bralevoLib;

/// <summary>
/// A link label whose links are words of its text: each of <see cref="Words"/> that the text contains
/// becomes a link carrying the value at the same place of <see cref="Values"/> as its LinkData.
/// Words and values are separated by '|'.
/// </summary>
public class bralevoLinkLabel : LinkLabel
{
    private bool activeLinks = true;
    private string words = "";
    private string values = "";

    /// <summary>Whether the words are links; without, the label shows plain text.</summary>
    [DefaultValue(true)]
    public bool ActiveLinks
    {
        get => activeLinks;
        set
        {
            activeLinks = value;
            UpdateLinks();
        }
    }

    /// <summary>The words of the text that are links, separated by '|'.</summary>
    [DefaultValue("")]
    public string Words
    {
        get => words;
        set
        {
            words = value ?? "";
            UpdateLinks();
        }
    }

    /// <summary>The LinkData of the links of <see cref="Words"/>, in the same order, separated by '|'.</summary>
    [DefaultValue("")]
    public string Values
    {
        get => values;
        set
        {
            values = value ?? "";
            UpdateLinks();
        }
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        UpdateLinks();
    }

    private void UpdateLinks()
    {
        Links.Clear();
        if (!activeLinks || string.IsNullOrEmpty(Text) || words.Length == 0)
        {
            return;
        }
        string[] linkWords = words.Split('|');
        string[] linkValues = values.Split('|');
        for (int i = 0; i < linkWords.Length; i++)
        {
            if (linkWords[i].Length == 0)
            {
                continue;
            }
            int start = Text.IndexOf(linkWords[i], StringComparison.CurrentCulture);
            if (start >= 0)
            {
                Links.Add(start, linkWords[i].Length, i < linkValues.Length ? linkValues[i] : linkWords[i]);
            }
        }
    }
}
