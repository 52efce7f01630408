using System.Windows.Media;
using calraFen;
using static calraFen.Data;

namespace valbeZa;

/// <summary>The colour the user gave an entry, as the lists show it.</summary>
public static class EntryColorHelper
{
    /// <summary>The background of the entry's colour cell: its colour, transparent for none.</summary>
    public static Color GetEntryBackgroundColor(EntriesRow entry)
    {
        // The colour is looked up by the name the entry stores, so every entry with the same
        // colour name shows the same value.
        int argb = Global.entryColors.FindByName(EntryColors.NameOf(entry)).DisplayArgb;
        // The packed ARGB int holds alpha in the top byte, e.g. 0x80FF0000 gives A=128, R=255,
        // G=0, B=0.
        return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
    }
}
