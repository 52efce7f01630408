using Alnerel.Routex.Client.Internal;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// An abstract connection-search filter. Use the static factory methods — e.g.
/// <see cref="Countries"/> or <see cref="Types"/> — rather than instantiating this type directly.
/// For example: <c>SearchFilter.Countries(new[] { "NL", "DE" })</c> finds connections in those
/// countries.
/// </summary>
public abstract class SearchFilter
{
    /// <summary>
    /// Returns the wire (JSON) representation of this filter. Used by the ticket serialisation code.
    /// </summary>
    internal abstract object ToJson();
    /// <summary>
    /// Search for connections with the given types.
    /// </summary>
    public static SearchFilter Types(params ConnectionType[] types)
        => new TypesFilter(Guard.NotNull(types));
    /// <summary>
    /// Search for connections with the given countries.
    /// </summary>
    public static SearchFilter Countries(string[] countries) => new CountriesFilter(countries);
    /// <summary>
    /// A name prefix to filter on.
    /// </summary>
    public static SearchFilter Name(string name) => new NameFilter(name);
    /// <summary>
    /// A BIC to filter on.
    /// </summary>
    public static SearchFilter Bic(string bic) => new BicFilter(bic);
    /// <summary>
    /// National bank code to filter on.
    /// </summary>
    public static SearchFilter BankCode(string bankCode) => new BankCodeFilter(bankCode);
    /// <summary>
    /// Search for connections with the given term.
    /// </summary>
    public static SearchFilter Term(string term) => new TermFilter(term);
    /// <summary>
    /// Search connections that match an encrypted IBAN.
    /// </summary>
    public static SearchFilter EncryptedIban(byte[] encryptedIban) => new EncryptedIbanFilter(encryptedIban);
    /// <summary>
    /// Takes a server-provided base64 (standard padded) ciphertext as-is.
    /// </summary>
    public static SearchFilter EncryptedIban(string base64EncryptedIban)
        => new EncryptedIbanStringFilter(base64EncryptedIban);

    internal sealed class TypesFilter : SearchFilter
    {
        /// <summary>
        /// Held by reference, so changes to the array before serialization are sent.
        /// </summary>
        private ConnectionType[] value;
        public TypesFilter(ConnectionType[] types)
        {
            value = types;
        }
        /// <summary>
        /// Sends enum case names, one per type. An empty params call yields an empty array.
        /// </summary>
        internal override object ToJson()
        {
            // Each call builds a fresh anonymous object. Its property name becomes the JSON key,
            // subject to the serializer's naming policy.
            return new
            {
                Types = value.Select(t => t.ToString()).ToArray(),
            };
        }
    }
    internal sealed class CountriesFilter : SearchFilter
    {
        private string[] value;
        public CountriesFilter(string[] countries)
        {
            // Held by reference, like the types array, so changes before serialization are sent.
            value = countries;
        }
        internal override object ToJson()
        {
            return new
            {
                Countries = value,
            };
        }
    }
    /// <summary>
    /// The Name, Bic, BankCode and Term filters each emit a single key holding their string
    /// unchanged.
    /// </summary>
    internal sealed class NameFilter : SearchFilter
    {
        private string value;
        public NameFilter(string name)
        {
            value = name;
        }
        internal override object ToJson()
        {
            return new
            {
                Name = value,
            };
        }
    }
    internal sealed class BicFilter : SearchFilter
    {
        private string value;
        public BicFilter(string bic)
        {
            value = bic;
        }
        internal override object ToJson()
        {
            return new
            {
                Bic = value,
            };
        }
    }
    internal sealed class BankCodeFilter : SearchFilter
    {
        private string value;
        public BankCodeFilter(string bankCode)
        {
            value = bankCode;
        }
        internal override object ToJson()
        {
            return new
            {
                BankCode = value,
            };
        }
    }
    internal sealed class TermFilter : SearchFilter
    {
        private string value;
        public TermFilter(string term)
        {
            value = term;
        }
        internal override object ToJson()
        {
            return new
            {
                Term = value,
            };
        }
    }
    /// <summary>
    /// Both encrypted-IBAN filters emit the same EncryptedIban key, so the server cannot tell them
    /// apart.
    /// </summary>
    internal sealed class EncryptedIbanFilter : SearchFilter
    {
        private byte[] value;
        public EncryptedIbanFilter(byte[] encryptedIban)
        {
            value = encryptedIban;
        }
        internal override object ToJson()
        {
            // Encoded as standard padded base64 at serialization time, matching the text the
            // string overload passes through as-is.
            return new
            {
                EncryptedIban = Convert.ToBase64String(value),
            };
        }
    }
    internal sealed class EncryptedIbanStringFilter : SearchFilter
    {
        private string value;
        public EncryptedIbanStringFilter(string encryptedIban)
        {
            value = encryptedIban;
        }
        internal override object ToJson()
        {
            return new
            {
                EncryptedIban = value,
            };
        }
    }
}
