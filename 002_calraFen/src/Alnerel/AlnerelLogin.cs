using System;
using System.Collections.Generic;
using System.Linq;

namespace calraFen.Alnerel
{
    #nullable disable

    public static class AlnerelLoginExtensions
    {
        /// <summary>
        /// A zero value, with no flag set, counts as asking for everything. Full or UserId each ask
        /// for the user id; NoCredentials alone does not.
        /// </summary>
        public static bool AsksUserId(this AlnerelLogin login)
            => login == 0 || (login & (AlnerelLogin.Full | AlnerelLogin.UserId)) != 0;

        /// <summary>
        /// Only Full, or no flag at all, asks for the PIN. UserId alone asks for the user id
        /// without a PIN.
        /// </summary>
        public static bool AsksPin(this AlnerelLogin login)
            => login == 0 || (login & AlnerelLogin.Full) != 0;
    }

    public class AlnerelException : Exception
    {
        /// <summary>
        /// The kind of error reported by the service; null when none was given.
        /// </summary>
        public string Kind { get; }

        public AlnerelException(string message, string kind = null)
            : base(message)
        {
            Kind = kind;
        }
    }

    /// <summary>
    /// A bank connection as offered by the service.
    /// </summary>
    public class AlnerelConnectionInfo
    {
        public string Id { get; set; } = string.Empty;

        public List<string> Bics { get; set; } = new List<string>();
        public List<string> BankCodes { get; set; } = new List<string>();

        /// <summary>
        /// Which credentials the connection asks for.
        /// </summary>
        public bool CredentialsFull { get; set; }
        public bool CredentialsUserId { get; set; }
        public bool CredentialsNone { get; set; }

        /// <summary>
        /// When all three flags are false this yields zero, and AsksUserId and AsksPin then both
        /// return true. For example, with only CredentialsUserId set, the user id is asked but not
        /// the PIN.
        /// </summary>
        public AlnerelLogin Login
            => (CredentialsFull ? AlnerelLogin.Full : 0)
                | (CredentialsUserId ? AlnerelLogin.UserId : 0)
                | (CredentialsNone ? AlnerelLogin.NoCredentials : 0);

        public string DisplayName { get; set; }

        /// <summary>
        /// The labels of the login fields.
        /// </summary>
        public string UserIdLabel { get; set; }
        public string PasswordLabel { get; set; }

        /// <summary>
        /// Advice to show with the login.
        /// </summary>
        public string Advice { get; set; }

        /// <summary>
        /// The display name, or the id when there is none.
        /// </summary>
        public string Label
            => !string.IsNullOrWhiteSpace(DisplayName) ? DisplayName : Id;

        /// <summary>
        /// The BICs and bank codes of the connection, as one line.
        /// </summary>
        public string Details
        {
            get
            {
                // Empty lists are left out, and with both empty the result is "". For example,
                // Bics {"A"} and BankCodes {"1","2"} give "BIC A · BLZ 1, 2".
                var parts = new List<string>();
                if (Bics.Count > 0)
                    parts.Add("BIC " + string.Join(", ", Bics));
                if (BankCodes.Count > 0)
                    parts.Add("BLZ " + string.Join(", ", BankCodes));
                return string.Join(" · ", parts);
            }
        }
    }

    /// <summary>
    /// What a search found: the matching connections plus the search term that matched.
    /// One match is unique unless it was found by bank name; otherwise a choice has to follow.
    /// </summary>
    public class AlnerelConnectionSearchResult
    {
        public static AlnerelConnectionSearchResult NotFound { get; }
            = new AlnerelConnectionSearchResult(Array.Empty<AlnerelConnectionInfo>(), null);

        public AlnerelConnectionSearchResult(IReadOnlyList<AlnerelConnectionInfo> matches, AlnerelSearchTerm? foundBy)
        {
            // Matches is never null, so Found and Unique can read Count without a check.
            Matches = matches ?? Array.Empty<AlnerelConnectionInfo>();
            // FoundBy is forced to null whenever the list is empty, so every empty result looks
            // like NotFound.
            FoundBy = Matches.Count > 0 ? foundBy : null;
        }

        public IReadOnlyList<AlnerelConnectionInfo> Matches { get; }

        /// <summary>
        /// Which search term hit; null together with an empty list.
        /// </summary>
        public AlnerelSearchTerm? FoundBy { get; }

        /// <summary>
        /// Unique below needs exactly one match that was not found by bank name. Any other
        /// non-empty result makes NeedsChoice true.
        /// </summary>
        public bool Found => Matches.Count > 0;

        /// <summary>
        /// The match to take without asking - null when a choice has to follow.
        /// </summary>
        public AlnerelConnectionInfo Unique
            => Matches.Count == 1 && FoundBy.GetValueOrDefault() != AlnerelSearchTerm.BankName ? Matches[0] : null;

        /// <summary>
        /// True when a choice from the list has to follow.
        /// </summary>
        public bool NeedsChoice => Found && Unique == null;
    }

    /// <summary>
    /// One entry to choose from in a dialog of the server.
    /// </summary>
    public class AlnerelDialogOption
    {
        /// <summary>
        /// The value that goes back to the server.
        /// </summary>
        public string Key { get; set; } = string.Empty;

        public string Label { get; set; } = string.Empty;

        /// <summary>
        /// Longer text to the entry.
        /// </summary>
        public string Explanation { get; set; }
    }

    /// <summary>
    /// What the server expects from the client next: the server's text, the TAN picture
    /// if there is one, and what is to be entered.
    /// </summary>
    public class AlnerelDialog
    {
        /// <summary>
        /// The server's text, shown as it is.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The TAN picture, if any.
        /// </summary>
        public string ImageMimeType { get; set; }
        public byte[] ImageData { get; set; }

        /// <summary>
        /// What kind of answer goes to the server next.
        /// </summary>
        public AlnerelDialogInputKind InputKind { get; set; }

        /// <summary>
        /// The delay between polls announced by the server.
        /// </summary>
        public int? PollingDelaySecs { get; set; }

        /// <summary>
        /// True when a confirmation is to be polled for.
        /// </summary>
        public bool Polls => InputKind == AlnerelDialogInputKind.Confirmation && PollingDelaySecs.HasValue;

        /// <summary>
        /// True when the server wants the browser.
        /// </summary>
        public bool FollowsRedirect { get; set; }

        /// <summary>
        /// How the value is to be entered - a field hint.
        /// </summary>
        public string FieldType { get; set; }

        /// <summary>
        /// How secret the value is; anything but "Plain" is masked.
        /// </summary>
        public string SecrecyLevel { get; set; }

        /// <summary>
        /// Only "Plain", in any case, is shown openly. A null or empty SecrecyLevel therefore masks
        /// the input.
        /// </summary>
        public bool IsSecretInput
            => !string.Equals(SecrecyLevel, "Plain", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Length hints from the server.
        /// </summary>
        public int? MinLength { get; set; }
        public int? MaxLength { get; set; }

        /// <summary>
        /// What the user can choose instead of entering a value. Empty normally.
        /// </summary>
        public List<AlnerelDialogOption> Options { get; set; } = new List<AlnerelDialogOption>();
    }

    /// <summary>
    /// An account transaction: positive is a credit.
    /// </summary>
    public class AlnerelTransaction
    {
        public DateTime BookingDate { get; set; }
        public DateTime ValueDate { get; set; }
        public bool Pending { get; set; }
        public string EndToEndId { get; set; }

        public decimal Amount { get; set; }
        public string Currency { get; set; }
        public string CreditorName { get; set; }
        public string CreditorIban { get; set; }
        public string CreditorBic { get; set; }
        public string CreditorUltimate { get; set; }
        public string DebtorName { get; set; }
        public string DebtorIban { get; set; }
        public string DebtorBic { get; set; }

        /// <summary>
        /// Purpose line.
        /// </summary>
        public string Purpose { get; set; }

        /// <summary>
        /// Booking text as sent by the bank.
        /// </summary>
        public string BookingText { get; set; }

        /// <summary>
        /// Bank transaction code like "PMNT-ICDT-ESCT".
        /// </summary>
        public string TypeCode { get; set; }

        /// <summary>
        /// The opposite side of the booking.
        /// </summary>
        public string PartnerName => Amount < 0
            ? (!string.IsNullOrWhiteSpace(CreditorUltimate) ? CreditorUltimate : CreditorName)
            : DebtorName;

        /// <summary>
        /// A zero amount takes the debtor side, as credits do. PartnerName follows the same split,
        /// but for debits it prefers the ultimate creditor over the creditor.
        /// </summary>
        public string PartnerIban => Amount < 0 ? CreditorIban : DebtorIban;
        public string PartnerBic => Amount < 0 ? CreditorBic : DebtorBic;
    }

    /// <summary>
    /// One account from the server list.
    /// </summary>
    public class AlnerelAccountInfo
    {
        public string Iban { get; set; }
        public string Number { get; set; }
        public string Bic { get; set; }
        public string Currency { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string OwnerName { get; set; }
        public string ProductName { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// False when the account is terminated or has neither IBAN nor number.
        /// </summary>
        public bool IsUsable => (!string.IsNullOrWhiteSpace(Iban) || !string.IsNullOrWhiteSpace(Number))
            && !string.Equals(Status, "Terminated", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The IBAN if there is one, otherwise the number.
        /// </summary>
        public string Reference => !string.IsNullOrWhiteSpace(Iban) ? Iban : Number;

        /// <summary>
        /// What the user sees in the list: name first (displayName, name, productName,
        /// ownerName - the first one that is there), the number after it.
        /// </summary>
        public string Label
        {
            get
            {
                // Whitespace-only names are skipped.
                var name = FirstNonEmpty(DisplayName, Name, ProductName, OwnerName);
                // For example, Reference "123" and Currency "EUR" give "123 (EUR)". With the name
                // "Giro" the label is "Giro — 123 (EUR)".
                var number = string.IsNullOrWhiteSpace(Currency) ? Reference : $"{Reference} ({Currency})";
                return string.IsNullOrWhiteSpace(name) ? number : $"{name} — {number}";
            }
        }

        /// <summary>
        /// Returns null when every value is null, empty or whitespace. The first usable value wins,
        /// so the order of the arguments sets the priority.
        /// </summary>
        private static string FirstNonEmpty(params string[] values)
        {
            foreach (var value in values)
                if (!string.IsNullOrWhiteSpace(value))
                    return value;
            return null;
        }
    }

    /// <summary>
    /// The account list plus the connection data that came with it.
    /// </summary>
    public class AlnerelAccountsResult
    {
        public List<AlnerelAccountInfo> Accounts { get; set; } = new List<AlnerelAccountInfo>();
        public string ConnectionData { get; set; }
    }

    /// <summary>
    /// Transactions and balance of an account.
    /// </summary>
    public class AlnerelDownloadResult
    {
        public List<AlnerelTransaction> Transactions { get; set; } = new List<AlnerelTransaction>();

        /// <summary>
        /// Booked balance, if one came along.
        /// </summary>
        public decimal? Balance { get; set; }

        /// <summary>
        /// The connection data from the operation, for the next call.
        /// </summary>
        public string ConnectionData { get; set; }
    }
}
