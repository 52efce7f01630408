using System;
using System.Globalization;

namespace calraFen.Logic;

/// <summary>
/// Reading and writing the amounts a user types into a field.
/// </summary>
/// <remarks>
/// Fields accept a plain number, always in the current culture, and an expression (see
/// <see cref="Global.EvaluateDateFormula(string,DateTime)"/>).
/// </remarks>
public static class AmountInput
{
    /// <summary>
    /// Reads a field as an amount, evaluating it as an expression for the given date.
    /// </summary>
    public static bool TryReadAmount(string text, DateTime date, out decimal amount)
    {
        // An empty field is a valid number without a value, so it goes on to the expression path
        // like any other text.
        if (TryReadNumber(text, out decimal? number) && number.HasValue)
        {
            amount = number.Value;
            return true;
        }
        try
        {
            amount = Global.EvaluateDateFormula(text ?? string.Empty, date);
            return true;
        }
        catch (Exception)
        {
            amount = 0;
            return false;
        }
    }

    /// <summary>
    /// The kind the text asks for once it is typed, or nothing where it says nothing either way.
    /// </summary>
    public static bool? TypedExpense(string text, DateTime date)
    {
        // Zero and unreadable text both say nothing about the kind.
        if (!TryReadAmount(text, date, out decimal amount) || amount == 0)
            return null;

        if (amount < 0)
            return true;

        // A plus is not in the number, so it has to be looked for in the text, before the culture gets
        // involved. Accepting the culture's plus sign as well keeps this from depending on the form
        // being English.
        string trimmed = (text ?? string.Empty).TrimStart();
        // A positive amount counts as income only with an explicit plus: "+12" gives false, "12"
        // gives null, "-12" gives true.
        return trimmed.StartsWith('+')
            || trimmed.StartsWith(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PositiveSign, StringComparison.Ordinal)
                ? false
                : null;
    }

    /// <summary>
    /// The amount with whatever sign was typed left off, for writing back into a field the sign usually
    /// lives in.
    /// </summary>
    /// <remarks>
    /// A figure that does not read as a plain number is put back untouched.
    /// </remarks>
    public static string WithoutTypedSign(string text)
    {
        // For example "-12.5" comes back as 12.5 in the editing format; empty text comes back as
        // it was.
        return TryReadNumber(text, out decimal? amount) && amount.HasValue
            ? ForEditing(Math.Abs(amount.Value))
            : text;
    }

    /// <summary>
    /// What was typed, where it was not a plain number.
    /// </summary>
    public static string FormulaOf(string text)
    {
        // Empty text and plain numbers both give an empty string, so only expressions are kept.
        return !string.IsNullOrEmpty(text) && !TryReadNumber(text, out _) ? text : string.Empty;
    }

    /// <summary>
    /// Attempts to read a field as a number, where the field may also be left empty.
    /// </summary>
    /// <param name="text">
    /// The field's content. Parsed in the current culture only.
    /// </param>
    /// <param name="value">
    /// The number, when there is one; <see langword="null"/> when the field is empty.
    /// </param>
    /// <returns>
    /// <see langword="true"/> when the field holds a plain number or is empty; <see langword="false"/>
    /// when it holds something that will not parse.
    /// </returns>
    public static bool TryReadNumber(string text, out decimal? value)
    {
        value = null;
        // Empty is a success with no value, letting callers tell a cleared field from a bad one.
        if (string.IsNullOrEmpty(text))
            return true;

        // No exponent or currency symbol is allowed, so such text fails here and is left to the
        // expression path. Group separators are accepted, so "1,234.5" in an English culture reads
        // as 1234.5.
        if (!decimal.TryParse(text, PlainNumber | NumberStyles.AllowThousands, CultureInfo.CurrentCulture,
            out decimal number))
        {
            return false;
        }

        value = number;
        return true;
    }

    private const NumberStyles PlainNumber = NumberStyles.AllowLeadingWhite
        | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign
        | NumberStyles.AllowDecimalPoint;

    /// <summary>
    /// Writes an amount for a text field.
    /// </summary>
    public static string ForEditing(decimal amount)
    {
        return amount.ToString(Global.AlternatingNumberFormat);
    }
}
