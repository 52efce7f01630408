using System;
using System.Data;
using System.Globalization;

namespace calraFen
{
    /// <summary>
    /// How the values of the data columns are written into the data files and read back: culture
    /// invariant, so a file reads the same on every computer.
    /// </summary>
    internal static class FileValues
    {
        /// <summary>The text a value is written as; empty for no value.</summary>
        public static string Text(object? value) => value switch
        {
            null or DBNull => "",
            string text => text,
            DateTime date => date.ToString("o", CultureInfo.InvariantCulture),
            bool flag => flag.ToString(CultureInfo.InvariantCulture),
            IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString() ?? ""
        };

        /// <summary>
        /// The value of <paramref name="column"/> that <paramref name="text"/> stands for: empty text is no
        /// value, except for a text column.
        /// </summary>
        /// <exception cref="FormatException">the text is no value of the column's type</exception>
        public static object Read(DataColumn column, string text)
        {
            Type type = column.DataType;
            // This check comes before the empty-text test so that a text column keeps "" as an
            // empty string and never becomes DBNull.
            if (type == typeof(string))
            {
                return text;
            }

            // For every non-text column, empty text becomes DBNull, because Text writes null and
            // DBNull as "".
            if (string.IsNullOrEmpty(text))
            {
                return DBNull.Value;
            }

            if (type == typeof(Guid))
            {
                return Guid.Parse(text);
            }

            if (type == typeof(DateTime))
            {
                // RoundtripKind restores the Kind written by the "o" format in Text, so a UTC or
                // local value reads back with the same Kind.
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }

            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }

            // All other types, such as int or decimal, parse with the invariant culture to match
            // Text's IFormattable branch. Bad text throws, and a number outside the type's range
            // throws OverflowException.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
