/*
 * Contract for asking the user to confirm, enter a password, or read a message.
 */
namespace calraFen.Dialogs;

public interface IDialogService
{
    bool Confirm(string message, string title);

    string RequestPassword(PasswordRequest request, string accountName);

    void ShowMessage(string message, string title);
}
