// Stands in for libfintx's dialog types: connection details, the bank's messages, dialog results and the TAN dialog.
namespace libfintx
{
    public enum HBCIBankMessageType
    {
        Success,
        Warning,
        Error
    }

    /// <summary>A message the bank returns with its answer (HIRMG/HIRMS): code and text.</summary>
    public class HBCIBankMessage
    {
        public HBCIBankMessage(string code, string message)
        {
            Code = code;
            Message = message;
        }

        public string Code { get; }
        public string Message { get; }

        /// <summary>FinTS return codes: 0xxx success, 3xxx warning, 9xxx error.</summary>
        public HBCIBankMessageType Type => Code.StartsWith("9")
            ? HBCIBankMessageType.Error
            : Code.StartsWith("3") ? HBCIBankMessageType.Warning : HBCIBankMessageType.Success;
    }
}

namespace libfintx.FinTS
{
    public enum FinTsVersion
    {
        v220 = 220,
        v300 = 300
    }

    public class ConnectionDetails
    {
        public string Account { get; set; } = string.Empty;
        public int Blz { get; set; }
        public int? BlzHeadquarter { get; set; }
        public string Bic { get; set; } = string.Empty;
        public string Iban { get; set; } = string.Empty;

        /// <summary>The bank's address: here the MT940 statement file, as path or file:// URI.</summary>
        public string Url { get; set; } = string.Empty;

        public FinTsVersion FinTSVersion { get; set; } = FinTsVersion.v300;
        public string UserId { get; set; } = string.Empty;
        public string Pin { get; set; } = string.Empty;
        public string? CustomerSystemId { get; set; }
    }

    /// <summary>A bank message as the FinTS dialog reports it.</summary>
    public class HBCIBankMessage : libfintx.HBCIBankMessage
    {
        public HBCIBankMessage(string code, string message) : base(code, message)
        {
        }
    }

    /// <summary>What the bank answered to one step of the dialog.</summary>
    public class HBCIDialogResult
    {
        public HBCIDialogResult(IEnumerable<HBCIBankMessage> messages, string rawData, bool isSuccess)
        {
            Messages = messages.ToList();
            RawData = rawData;
            IsSuccess = isSuccess;
        }

        public List<HBCIBankMessage> Messages { get; }

        /// <summary>The bank's answer as received.</summary>
        public string RawData { get; }

        public bool IsSuccess { get; }

        /// <summary>The bank waits for the order to be approved on the customer's device (code 3955).</summary>
        public bool IsApprovalRequired => Messages.Any(m => m.Code == "3955");

        public string? GetMessage(string code) => Messages.FirstOrDefault(m => m.Code == code)?.Message;
    }

    public class HBCIDialogResult<T> : HBCIDialogResult
    {
        public HBCIDialogResult(IEnumerable<HBCIBankMessage> messages, string rawData, bool isSuccess, T data)
            : base(messages, rawData, isSuccess)
        {
            Data = data;
        }

        public T Data { get; }
    }

    /// <summary>The image of a photoTAN or chipTAN QR challenge.</summary>
    public class MatrixCode
    {
        public MatrixCode(byte[] imageData)
        {
            ImageData = imageData;
        }

        public byte[] ImageData { get; }
    }

    /// <summary>
    /// The caller's side of a TAN step: the client fills in what the bank said and asks the caller for the TAN.
    /// </summary>
    public class TANDialog
    {
        public TANDialog(Func<TANDialog, Task<string>> waitForTanAsync, Func<bool, Task>? onTransactionEndAsync = null)
        {
            WaitForTanAsync = waitForTanAsync;
            OnTransactionEndAsync = onTransactionEndAsync;
        }

        public Func<TANDialog, Task<string>> WaitForTanAsync { get; }
        public Func<bool, Task>? OnTransactionEndAsync { get; }

        /// <summary>The bank's answer that asks for the TAN; no bank answers here, so it holds no message.</summary>
        public HBCIDialogResult DialogResult { get; } =
            new HBCIDialogResult(Enumerable.Empty<HBCIBankMessage>(), string.Empty, true);

        /// <summary>The challenge image a bank sends with its answer; none here.</summary>
        public MatrixCode? MatrixCode { get; }

        /// <summary>Set by the caller to stop waiting for an approval on the customer's device.</summary>
        public bool IsCancelWaitForApproval { get; set; }
    }
}
