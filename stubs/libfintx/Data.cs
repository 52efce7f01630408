// Stands in for libfintx's account and TAN procedure data.
namespace libfintx.FinTS.Data
{
    /// <summary>An account the user may reach through the dialog (UPD).</summary>
    public class AccountInformation
    {
        public string AccountNumber { get; set; } = string.Empty;
        public string AccountIban { get; set; } = string.Empty;

        /// <summary>The business transactions (segment names such as HKKAZ) the bank permits for the account.</summary>
        public List<string> AccountPermissions { get; } = new List<string>();

        public bool IsSegmentPermitted(string segment) => AccountPermissions.Contains(segment);
    }

    /// <summary>A TAN procedure the bank offers the user.</summary>
    public class TanProcess
    {
        public string ProcessNumber { get; set; } = string.Empty;
        public string ProcessName { get; set; } = string.Empty;
    }

    /// <summary>The TAN procedures the bank offered in its last synchronization; null before one.</summary>
    public static class TanProcesses
    {
        public static List<TanProcess>? Items { get; set; }
    }
}
