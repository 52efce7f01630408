using System.Windows;

namespace valbeZa.Dialogs;

/// <summary>
/// A message box in front of the window that asks, so it is not hidden behind the main window; without
/// a window (at start-up) it stands on its own.
/// </summary>
internal static class OwnedMessageBox
{
    /// <summary>
    /// With an owner the box stays above that window and is modal to it; defaultResult applies in
    /// both cases.
    /// </summary>
    public static MessageBoxResult Show(Window? owner, string message, string caption,
        MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult)
        => owner != null
            ? MessageBox.Show(owner, message, caption, buttons, image, defaultResult)
            : MessageBox.Show(message, caption, buttons, image, defaultResult);
}
