/*
 * Builds an immutable tree of account filters that serializes into nested dictionaries and arrays
 * for the JSON request. Leaf nodes carry a field name and a value, or a supported service, as
 * strings. Composite nodes are always encoded as binary "And"/"Or" pairs, with longer lists nested
 * to the right. Empty composites are replaced by an explicit IBAN condition instead of being sent
 * empty.
 */
using Alnerel.Routex.Client.Models;

namespace Alnerel.Routex.Client.Filters;

/// <summary>
/// Filters used to trim the list of accounts.
/// </summary>
public abstract class AccountFilter
{
    internal abstract object ToWireFormat();

    public static AccountFilter Eq(AccountField field, string? value) => new EqFilter(field, value);
    /// <summary>
    /// Enum values are sent by their ToString name. A null enum becomes a null string, which is the
    /// same as calling the string overload with null.
    /// </summary>
    public static AccountFilter Eq(AccountField field, AccountType? value) => new EqFilter(field, value?.ToString());
    public static AccountFilter Eq(AccountField field, AccountStatus? value) => new EqFilter(field, value?.ToString());
    public static AccountFilter NotEq(AccountField field, string? value) => new NotEqFilter(field, value);
    public static AccountFilter NotEq(AccountField field, AccountType? value) => new NotEqFilter(field, value?.ToString());
    public static AccountFilter NotEq(AccountField field, AccountStatus? value) => new NotEqFilter(field, value?.ToString());
    public static AccountFilter Supports(SupportedService service) => new SupportsFilter(service);

    /// <summary>
    /// Chaining builds left-nested pairs. a.And(b).And(c) produces All(All(a, b), c), not a flat
    /// list.
    /// </summary>
    public AccountFilter And(AccountFilter other) => All(this, other);
    public AccountFilter Or(AccountFilter other) => Any(this, other);

    public static AccountFilter All(params AccountFilter[] filters)
    {
        // Only the array itself is checked for null. Individual elements are not checked here.
        ArgumentNullException.ThrowIfNull(filters);
        return new AllFilter(filters);
    }

    public static AccountFilter Any(params AccountFilter[] filters)
    {
        ArgumentNullException.ThrowIfNull(filters);
        return new AnyFilter(filters);
    }

    /// <summary>
    /// Returns a copy of the elements from start to the end. For a 4-element array and start 1, it
    /// gives a 3-element array holding elements 1 through 3.
    /// </summary>
    private static AccountFilter[] Slice(AccountFilter[] array, int start)
    {
        var result = new AccountFilter[array.Length - start];
        Array.Copy(array, start, result, 0, result.Length);
        return result;
    }

    /// <summary>
    /// Serializes to a two-element array of the field's enum name and the value, and the value may
    /// be null.
    /// </summary>
    private static object[] MakeFieldPair(AccountField field, string? value) => new object?[] { field.ToString(), value };

    private sealed class EqFilter(AccountField field, string? value) : AccountFilter
    {
        internal override object ToWireFormat() => new Dictionary<string, object?> { ["Eq"] = MakeFieldPair(field, value) };
    }

    private sealed class NotEqFilter(AccountField field, string? value) : AccountFilter
    {
        internal override object ToWireFormat() => new Dictionary<string, object?> { ["NotEq"] = MakeFieldPair(field, value) };
    }

    private sealed class SupportsFilter(SupportedService service) : AccountFilter
    {
        internal override object ToWireFormat() => new Dictionary<string, object?> { ["Supports"] = service.ToString() };
    }

    private sealed class AllFilter(AccountFilter[] filters) : AccountFilter
    {
        internal override object ToWireFormat()
        {
            // An empty All becomes Or(Eq(Iban, null), NotEq(Iban, null)). Since an IBAN is either
            // null or not, this condition holds for every account.
            if (filters.Length == 0)
            {
                // Prevent unfiltered results (on the server)
                return Any(Eq(AccountField.Iban, (string?)null), NotEq(AccountField.Iban, (string?)null)).ToWireFormat();
            }
            else if (filters.Length == 1)
            {
                return filters[0].ToWireFormat();
            }
            // All(a, b, c) is encoded as {"And": [a, All(b, c)]}, which becomes {"And": [a,
            // {"And": [b, c]}]}. Each level peels off the first filter.
            var rhs = filters.Length > 2 ? All(Slice(filters, 1)) : filters[1];
            return new Dictionary<string, object?> { ["And"] = new object[] { filters[0].ToWireFormat(), rhs.ToWireFormat() } };
        }
    }

    private sealed class AnyFilter(AccountFilter[] filters) : AccountFilter
    {
        internal override object ToWireFormat()
        {
            // An empty Any becomes And(Eq(Iban, null), NotEq(Iban, null)). No IBAN can be both
            // null and non-null, so this condition matches no account.
            if (filters.Length == 0)
            {
                // Prevent unfiltered results (on the server)
                return All(Eq(AccountField.Iban, (string?)null), NotEq(AccountField.Iban, (string?)null)).ToWireFormat();
            }
            else if (filters.Length == 1)
            {
                return filters[0].ToWireFormat();
            }
            // Any(a, b, c) follows the same right-nesting, giving {"Or": [a, {"Or": [b, c]}]}.
            var rhs = filters.Length > 2 ? Any(Slice(filters, 1)) : filters[1];
            return new Dictionary<string, object?> { ["Or"] = new object[] { filters[0].ToWireFormat(), rhs.ToWireFormat() } };
        }
    }
}
