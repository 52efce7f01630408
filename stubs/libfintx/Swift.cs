// Stands in for libfintx's SWIFT types: the account statement in MT940 (and MT942) form and its parser.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace libfintx.Swift
{
    /// <summary>One account statement: the booked (MT940) or pending (MT942) lines of one account.</summary>
    public class SwiftStatement
    {
        public List<SwiftTransaction> SwiftTransactions { get; } = new List<SwiftTransaction>();

        /// <summary>Bank code of the account (:25:), empty where the account is given as IBAN.</summary>
        public string BankCode { get; set; } = string.Empty;

        /// <summary>Account number or IBAN of the account (:25:).</summary>
        public string AccountCode { get; set; } = string.Empty;

        /// <summary>Pending lines not yet booked (MT942) rather than a booked statement.</summary>
        public bool Pending { get; set; }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public decimal EndBalance { get; set; }

        /// <summary>Whether the statement carried a closing balance (:62F:/:62M:).</summary>
        internal bool HasEndBalance { get; set; }
    }

    /// <summary>One statement line (:61:) with its details (:86:).</summary>
    public class SwiftTransaction
    {
        public DateTime ValueDate { get; set; }

        /// <summary>Booking date; the value date where the line gives none.</summary>
        public DateTime? EntryDate { get; set; }

        /// <summary>Booking date.</summary>
        public DateTime InputDate => EntryDate ?? ValueDate;

        /// <summary>Signed amount: negative for a debit or a reversed credit.</summary>
        public decimal Amount { get; set; }

        /// <summary>The national business transaction code (:86:), else the SWIFT code of the line (:61:).</summary>
        public string TypeCode { get; set; } = string.Empty;

        /// <summary>Booking text (?00).</summary>
        public string Text { get; set; } = string.Empty;

        /// <summary>The whole purpose (?20-?29, ?60-?63), or the unstructured details.</summary>
        public string Description { get; set; } = string.Empty;

        /// <summary>Partner's bank code or BIC (?30).</summary>
        public string BankCode { get; set; } = string.Empty;

        /// <summary>Partner's account number or IBAN (?31).</summary>
        public string AccountCode { get; set; } = string.Empty;

        /// <summary>Partner's name (?32 and ?33).</summary>
        public string PartnerName { get; set; } = string.Empty;

        /// <summary>SEPA end-to-end reference (EREF+).</summary>
        public string EREF { get; set; } = string.Empty;

        /// <summary>SEPA purpose (SVWZ+).</summary>
        public string SVWZ { get; set; } = string.Empty;

        /// <summary>SEPA differing originator (ABWA+).</summary>
        public string ABWA { get; set; } = string.Empty;
    }

    /// <summary>Reads MT940/MT942 text into statements.</summary>
    internal static class MT940
    {
        private static readonly Regex FieldStart = new Regex(@"^:(\d{2}[A-Z]?):(.*)$");
        // Value date YYMMDD, entry date MMDD, mark C/D/RC/RD, funds code, amount, transaction type.
        private static readonly Regex StatementLine =
            new Regex(@"^(\d{6})(\d{4})?(R?[CD])[A-Z]?(\d+,\d*)([NFS][A-Z0-9]{3})");
        // Mark C/D, date YYMMDD, currency, amount.
        private static readonly Regex BalanceLine = new Regex(@"^([CD])(\d{6})[A-Z]{3}(\d+,\d*)");
        private static readonly Regex SepaTag =
            new Regex(@"(EREF|KREF|MREF|CRED|DEBT|COAM|OAMT|SVWZ|ABWA|ABWE|IBAN|BIC)\+");

        public static List<SwiftStatement> Parse(string text)
        {
            var statements = new List<SwiftStatement>();
            SwiftStatement? statement = null;
            SwiftTransaction? transaction = null;

            SwiftStatement Current()
            {
                if (statement == null)
                    statements.Add(statement = new SwiftStatement());
                return statement;
            }

            foreach (var (tag, value) in Fields(text))
            {
                switch (tag)
                {
                    case "20":
                        statements.Add(statement = new SwiftStatement());
                        transaction = null;
                        break;
                    case "25":
                        ReadAccount(Current(), value.Trim());
                        break;
                    case "13D":
                    case "34F":
                        // Only MT942, the pending lines, carries a floor limit and a date/time indication.
                        Current().Pending = true;
                        break;
                    case "60F":
                    case "60M":
                        (Current().StartDate, _) = ReadBalance(value);
                        break;
                    case "62F":
                    case "62M":
                        (Current().EndDate, Current().EndBalance) = ReadBalance(value);
                        Current().HasEndBalance = true;
                        break;
                    case "61":
                        transaction = ReadLine(value);
                        Current().SwiftTransactions.Add(transaction);
                        break;
                    case "86":
                        if (transaction != null)
                            ReadDetails(transaction, value);
                        break;
                }
            }

            return statements;
        }

        /// <summary>The fields of the text with their continuation lines joined on.</summary>
        private static List<(string Tag, string Value)> Fields(string text)
        {
            var fields = new List<(string Tag, string Value)>();
            string? tag = null;
            var value = new StringBuilder();

            void Close()
            {
                if (tag != null)
                    fields.Add((tag, value.ToString()));
                tag = null;
                value.Clear();
            }

            foreach (var line in text.Replace("@@", "\n").Split('\n').Select(l => l.TrimEnd('\r')))
            {
                var start = FieldStart.Match(line);
                if (start.Success)
                {
                    Close();
                    tag = start.Groups[1].Value;
                    value.Append(start.Groups[2].Value);
                }
                else if (line == "-" || line.StartsWith("{") || line.StartsWith("-}"))
                    Close();
                else if (tag != null)
                    value.Append(line);
            }
            Close();

            return fields;
        }

        private static void ReadAccount(SwiftStatement statement, string value)
        {
            var slash = value.IndexOf('/');
            if (slash >= 0)
            {
                statement.BankCode = value.Substring(0, slash);
                statement.AccountCode = new string(value.Substring(slash + 1).TakeWhile(char.IsDigit).ToArray());
            }
            else
                // An IBAN, possibly followed by the account's currency.
                statement.AccountCode = Regex.Replace(value, @"(?<=\d)[A-Z]{3}$", string.Empty);
        }

        private static (DateTime Date, decimal Amount) ReadBalance(string value)
        {
            var m = BalanceLine.Match(value);
            if (!m.Success)
                throw new FormatException("Saldo nicht lesbar: " + value);

            var amount = ReadAmount(m.Groups[3].Value);
            return (ReadDate(m.Groups[2].Value), m.Groups[1].Value == "D" ? -amount : amount);
        }

        private static SwiftTransaction ReadLine(string value)
        {
            var m = StatementLine.Match(value);
            if (!m.Success)
                throw new FormatException("Umsatzzeile nicht lesbar: " + value);

            var valueDate = ReadDate(m.Groups[1].Value);
            var amount = ReadAmount(m.Groups[4].Value);
            var mark = m.Groups[3].Value;

            return new SwiftTransaction
            {
                ValueDate = valueDate,
                EntryDate = m.Groups[2].Success ? ReadEntryDate(valueDate, m.Groups[2].Value) : valueDate,
                // A debit and a reversed credit take money off the account.
                Amount = mark == "D" || mark == "RC" ? -amount : amount,
                TypeCode = m.Groups[5].Value
            };
        }

        /// <summary>Reads the structured details ("GVC?00text?20purpose...") or takes free text as the purpose.</summary>
        private static void ReadDetails(SwiftTransaction transaction, string value)
        {
            var purpose = new StringBuilder();

            if (value.Length > 3 && value.Take(3).All(char.IsDigit) && !char.IsLetterOrDigit(value[3]))
            {
                transaction.TypeCode = value.Substring(0, 3);
                var partner = new StringBuilder();

                foreach (var part in value.Substring(4).Split(value[3]))
                {
                    if (part.Length < 2 || !int.TryParse(part.Substring(0, 2), out var key))
                        continue;

                    var text = part.Substring(2);
                    if (key == 0)
                        transaction.Text = text;
                    else if (key == 30)
                        transaction.BankCode = text;
                    else if (key == 31)
                        transaction.AccountCode = text;
                    else if (key == 32 || key == 33)
                        partner.Append(text);
                    else if (key >= 20 && key <= 29 || key >= 60 && key <= 63)
                        purpose.Append(text);
                }

                transaction.PartnerName = partner.ToString().Trim();
            }
            else
                purpose.Append(value);

            transaction.Description = purpose.ToString().Trim();
            ReadSepaTags(transaction, transaction.Description);
        }

        /// <summary>Each SEPA tag's value runs up to the next tag.</summary>
        private static void ReadSepaTags(SwiftTransaction transaction, string purpose)
        {
            var tags = SepaTag.Matches(purpose);
            for (var i = 0; i < tags.Count; i++)
            {
                var start = tags[i].Index + tags[i].Length;
                var end = i + 1 < tags.Count ? tags[i + 1].Index : purpose.Length;
                var text = purpose.Substring(start, end - start).Trim();

                switch (tags[i].Groups[1].Value)
                {
                    case "EREF": transaction.EREF = text; break;
                    case "SVWZ": transaction.SVWZ = text; break;
                    case "ABWA": transaction.ABWA = text; break;
                }
            }
        }

        private static DateTime ReadDate(string yymmdd) =>
            DateTime.ParseExact(yymmdd, "yyMMdd", CultureInfo.InvariantCulture);

        /// <summary>The entry date MMDD takes the value date's year, or the neighbouring one across a year's end.</summary>
        private static DateTime ReadEntryDate(DateTime valueDate, string mmdd)
        {
            var entry = new DateTime(valueDate.Year, int.Parse(mmdd.Substring(0, 2)), int.Parse(mmdd.Substring(2, 2)));
            if ((entry - valueDate).TotalDays > 180)
                return entry.AddYears(-1);
            if ((valueDate - entry).TotalDays > 180)
                return entry.AddYears(1);
            return entry;
        }

        private static decimal ReadAmount(string amount) =>
            decimal.Parse(amount.Replace(',', '.').TrimEnd('.'), CultureInfo.InvariantCulture);
    }
}
