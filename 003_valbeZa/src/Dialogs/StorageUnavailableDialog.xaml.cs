/*
 * Lists the user's choices when storage is unavailable, numbered from zero.
 */
using System.Windows;

using valbeZa.Storage;

namespace valbeZa.Dialogs;

public enum StorageUnavailableChoice {
    Exit = 0,
    Retry = 1,
    Alternative = 2
}
