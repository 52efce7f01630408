using System;
using System.Data;
using System.Globalization;

namespace valbeZa
{
    /// <summary>
    /// Reads an import file into the source table of the import wizard: a column "#" with the number of
    /// each record, then one text column per column of the file, named after its header where the file has
    /// headers.
    /// </summary>
    public abstract class bralevoImporter
    {
        /// <summary>The file to read.</summary>
        public string importFilePath;

        /// <summary>The first record (after the skipped lines) holds the column names.</summary>
        public bool hasHeaders;

        /// <summary>Lines at the start of the file that are not read.</summary>
        public int skipLines;

        /// <summary>Writes every value with capitals at the start of its words only.</summary>
        public bool forceTitleCase;

        public abstract DataTable ReadFile();

        /// <summary>The table for <paramref name="count"/> columns; a column without a name, or all of them, get "Spalte n".</summary>
        protected static DataTable CreateSourceTable(int count, string[] headers)
        {
            var table = new DataTable { Locale = CultureInfo.CurrentCulture };
            table.Columns.Add("#", typeof(int));
            for (int i = 0; i < count; i++)
            {
                // Headers count only when there are at least count of them; the fallback format
                // gets the zero-based index i.
                string header = headers != null && headers.Length >= count && !string.IsNullOrWhiteSpace(headers[i])
                    ? headers[i].Trim()
                    : string.Format(Properties.Resources.Column, i);
                string name = header;
                int index = 0;
                // Makes names unique: a second "Datum" becomes "Datum (1)", and a header "#"
                // becomes "# (1)".
                while (table.Columns.Contains(name))
                    name = header + " (" + (++index) + ")";
                table.Columns.Add(name, typeof(string));
            }
            return table;
        }

        /// <summary>A value as it goes into the table: on one line, trimmed, in title case if asked for.</summary>
        protected string Clean(string value)
        {
            // \r is dropped and \n turns into a space, so "a\r\nb" becomes "a b".
            string text = (value ?? string.Empty).Replace('\n', ' ').Replace("\r", "").Trim();
            // Lowered first because ToTitleCase leaves all-capital words alone; "MÜLLER GMBH"
            // gives "Müller Gmbh".
            return forceTitleCase ? CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant()) : text;
        }
    }
}
