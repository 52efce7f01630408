// Stands in for libfintx's camt (ISO 20022 account report) types.
namespace libfintx.FinTS.Camt
{
    public enum CamtVersion
    {
        /// <summary>Account report: booked and pending entries.</summary>
        Camt052,
        /// <summary>Statement: booked entries only.</summary>
        Camt053
    }

    public class CamtStatement
    {
        public List<CamtTransaction> Transactions { get; } = new List<CamtTransaction>();
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool HasEndBalance { get; set; }
        public decimal EndBalance { get; set; }
    }

    public class CamtTransaction
    {
        public decimal Amount { get; set; }
        public DateTime InputDate { get; set; }
        public DateTime ValueDate { get; set; }
        public string PartnerName { get; set; } = string.Empty;

        /// <summary>The ultimate debtor or creditor where it differs from the partner.</summary>
        public string UltimatePartnerName { get; set; } = string.Empty;

        public string AccountCode { get; set; } = string.Empty;
        public string BankCode { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public string EndToEndId { get; set; } = string.Empty;
        public string TypeCode { get; set; } = string.Empty;
        public bool Pending { get; set; }
    }
}
