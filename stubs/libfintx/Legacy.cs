// Stands in for libfintx's older interface (namespaces libfintx and libfintx.Data), which the library keeps beside its
// FinTS one: the same client and dialog under their former names and forms.
using libfintx.Globals;

namespace libfintx
{
    public static class FinTsConfig
    {
        public static string? ProductId
        {
            get => FinTsGlobals.ProductId;
            set => FinTsGlobals.ProductId = value;
        }
    }

    public class FinTsClient : FinTS.FinTsClient
    {
        public FinTsClient(Data.ConnectionDetails conn) : base(conn)
        {
        }
    }

    public class TANDialog : FinTS.TANDialog
    {
        /// <param name="waitForTanAsync">Asks the user for the TAN.</param>
        /// <param name="pictureBox">Where the former interface drew a bank's photoTAN image; no bank sends one here.</param>
        public TANDialog(Func<TANDialog, Task<string>> waitForTanAsync, object? pictureBox = null)
            : base(dialog => waitForTanAsync((TANDialog)dialog))
        {
        }
    }
}

namespace libfintx.Data
{
    public class ConnectionDetails : FinTS.ConnectionDetails
    {
        /// <summary>The FinTS version as number: 220 or 300.</summary>
        public int HbciVersion
        {
            get => (int)FinTSVersion;
            set => FinTSVersion = (FinTS.FinTsVersion)value;
        }
    }
}
