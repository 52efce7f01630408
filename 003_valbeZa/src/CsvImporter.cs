using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using LumenWorks.Framework.IO.Csv;

namespace valbeZa
{
    /// <summary>Reads a CSV file (delimiter, quote and encoding as set) into the source table.</summary>
    public class CsvImporter : bralevoImporter
    {
        /// <summary>The characters that <see cref="DetectDelimiter"/> considers, in this order of preference.</summary>
        static readonly char[] Delimiters = { ';', ',', '\t', '|' };

        public string delimiter = ";";

        public string quote = "\"";

        /// <summary>The name of the file's encoding; empty to recognize it from the byte order mark.</summary>
        public string encoding = string.Empty;

        public override DataTable ReadFile()
        {
            // Skipped lines are consumed before the CSV reader sees the stream, so a header, if
            // any, is the first line after them.
            using var reader = OpenReader(importFilePath, encoding, skipLines);
            // Only the first character of delimiter and quote is used, so both must be non-empty;
            // '"' also escapes, lines starting with '#' are comments, and only unquoted values are
            // trimmed.
            using var csv = new CsvReader(reader, hasHeaders, delimiter[0], quote[0], '"', '#', ValueTrimmingOptions.UnquotedOnly);
            // The field count is taken once, from the header or first record, and fixes the width
            // of every row.
            int count = csv.FieldCount;
            var table = CreateSourceTable(count, csv.GetFieldHeaders());
            // Records with fewer fields get empty strings instead of an error.
            csv.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;

            int number = 0;
            while (csv.ReadNextRecord())
            {
                DataRow row = table.NewRow();
                // Column 0 takes a running number from 1, which shifts each field one column
                // right.
                row[0] = ++number;
                for (int i = 0; i < count; i++)
                    row[i + 1] = Clean(csv[i]);
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// The delimiter of the file: of the usual ones, the one that splits the first lines (after the skipped
        /// ones) into the same number of fields, the most fields if several do; null if none does.
        /// </summary>
        public static char? DetectDelimiter(string path, string encoding, int skipLines, char quote)
        {
            var lines = new List<string>();
            using (var reader = OpenReader(path, encoding, skipLines))
            {
                string line;
                // At most ten lines are sampled; blank ones are skipped and do not count.
                while (lines.Count < 10 && (line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                        lines.Add(line);
                }
            }
            if (lines.Count == 0)
                return null;

            char? best = null;
            int bestCount = 0;
            foreach (char candidate in Delimiters)
            {
                var counts = lines.Select(l => CountOutsideQuotes(l, candidate, quote)).Distinct().ToList();
                // Every sampled line must give the same count, and only a strictly larger count
                // replaces the best, so ties keep the earlier delimiter and a count of 0 never
                // wins. Example: "a;b" and "1;2" give ';' a count of 1 and ',' a count of 0.
                if (counts.Count == 1 && counts[0] > bestCount)
                {
                    best = candidate;
                    bestCount = counts[0];
                }
            }
            return best;
        }

        static int CountOutsideQuotes(string line, char delimiter, char quote)
        {
            int count = 0;
            bool quoted = false;
            foreach (char c in line)
            {
                // Each quote flips the state, so a doubled quote inside a quoted field leaves it
                // unchanged: "x;y";z counts one ';'.
                if (c == quote)
                    quoted = !quoted;
                else if (c == delimiter && !quoted)
                    count++;
            }
            return count;
        }

        static StreamReader OpenReader(string path, string encoding, int skipLines)
        {
            StreamReader reader;
            if (!string.IsNullOrEmpty(encoding))
            {
                // Code-page encodings can be found by name only after this provider is registered.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                // With detection on, a byte order mark overrides the named encoding.
                reader = new StreamReader(path, Encoding.GetEncoding(encoding), true);
            }
            else
                reader = new StreamReader(path, true);
            for (int i = 0; i < skipLines; i++)
                reader.ReadLine();
            return reader;
        }
    }
}
