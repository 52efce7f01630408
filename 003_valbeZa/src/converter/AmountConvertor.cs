using calraFen.Logic;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace valbeZa.Converters
{
    /// <summary>
    /// Formats and reads amount fields. See <see cref="AmountInput"/> for the rules.
    /// </summary>
    [ValueConversion(typeof(decimal), typeof(string))]
    public class AmountTextConverter : IValueConverter
    {
        /// <summary>
        /// Date passed on when the amount text is read by <see cref="AmountInput"/>;
        /// the transaction date when it is bound, now otherwise.
        /// </summary>
        public DateTime Date { get; set; } = DateTime.Now;

        /// <summary>
        /// Reads the amount text. Returns false for text that is neither a number nor
        /// <see cref="AmountInput.ExpressionPrefix"/>, so
        /// <see cref="AmountValidationRule"/> can reject it.
        /// </summary>
        public bool TryRead(string text, out decimal amount)
        {
            amount = 0;

            // Blank or null text is valid and reads as 0, so clearing the field sets the amount to
            // zero instead of failing validation.
            if (string.IsNullOrWhiteSpace(text))
                return true;

            // A plain number in the current culture wins. Only if that fails is AmountInput tried,
            // with Date. Either result is then rounded to two places away from zero, e.g. 2.345
            // gives 2.35 where banker's rounding would give 2.34.
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out amount) &&
                !AmountInput.TryReadAmount(text, Date, out amount))
                return false;

            // Mirrors the DataView's column rounding, which runs on assignment.
            amount = Math.Round(amount, 2, MidpointRounding.AwayFromZero);
            return true;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, DBNull and any other non-decimal value show as empty text.
            if (value is not decimal d)
                return string.Empty;

            return AmountInput.ForEditing(d);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue on unreadable text leaves the source value unchanged.
            return TryRead(value as string, out decimal a) ? a : DependencyProperty.UnsetValue;
        }
    }

    /// <summary>
    /// Validates an amount binding. Having one at all is what triggers Validation.Error –
    /// without a rule the converter's DependencyProperty.UnsetValue only reverts the binding
    /// silently and the cell keeps the typed value in the editor.
    /// </summary>
    public class AmountValidationRule : ValidationRule
    {
        public AmountTextConverter Converter { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Without a Converter, a fresh one is used whose Date is the time of this call.
            if (!(Converter ?? new AmountTextConverter()).TryRead(value?.ToString(), out _))
                return new ValidationResult(false, Properties.Resources.ValidDecimalValue);

            return ValidationResult.ValidResult;
        }
    }
}
