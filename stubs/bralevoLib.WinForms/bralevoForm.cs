// Stands in for bralevoForm of the product maker's bralevoLib library (the base of its dialogs), which no package registry serves.
using System.Windows.Forms;

namespace bralevoLib;

/// <summary>
/// The base of the maker's dialogs: a form that opens centred on its owner.
/// </summary>
public class bralevoForm : Form
{
    public bralevoForm()
    {
        StartPosition = FormStartPosition.CenterParent;
    }
}
