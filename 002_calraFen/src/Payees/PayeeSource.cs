/*
 * String keys naming the sources a payee can be taken from.
 */
namespace calraFen.Payees;

public static class PayeeSource
{
    public const string Purpose = "purpose";
    public const string Abwa = "abwa";
    public const string Alias = "alias";
    public const string Recipient = "recipient";
    public const string User = "user";
}
