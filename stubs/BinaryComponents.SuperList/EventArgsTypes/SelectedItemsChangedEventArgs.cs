// Stands in for SelectedItemsChangedEventArgs of the BinaryComponents SuperList library, which no package registry here serves.
namespace BinaryComponents.SuperList.EventArgsTypes;

/// <summary>Sent when the selection of a list changes; the new selection is the list's SelectedItems.</summary>
public class SelectedItemsChangedEventArgs : EventArgs
{
}
