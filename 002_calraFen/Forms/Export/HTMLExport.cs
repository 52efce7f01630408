/*
 * Writes a table as a single HTML page at the path given to the constructor. The two public
 * methods each turn their input into header cells plus rows of already formatted strings, then
 * hand them to Write. Write emits a small table of name/value pairs and then the data table.
 * Statistic rows are never group rows. List rows can be group headings, flagged by the boolean of
 * each row tuple.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using BinaryComponents.SuperList;

namespace calraFen.Export
{
    /// <summary>
    /// Writes a table of the program as an HTML page: a statistic with its period and accounts, or the
    /// rows of an entry list.
    /// </summary>
    public class HTMLExport
    {
        private readonly string path;

        public HTMLExport(string path)
        {
            this.path = path;
        }

        /// <summary>Writes the values of a statistic, one row per entry, under its title, period and accounts.</summary>
        public void ExportStatistic(string title, DateTime from, DateTime to, string accountName, StringCollection columns, ExportEntries entries)
        {
            // An empty statistic is refused with an exception before any file is created, so no
            // empty page is left behind.
            if (entries.Count == 0)
            {
                throw new Exception(Properties.Resources.NoValuesAvailable);
            }
            // The account row is left out when the account name is empty, because Write drops info
            // pairs whose value is null or empty.
            Write(title,
                new[] { ("Konto:", accountName), ("Startdatum:", from.ToString("d")), ("Enddatum:", to.ToString("d")), ("Stand:", DateTime.Now.ToString()) },
                columns.Cast<string>().ToList(),
                entries.Select(values => (false, values.Select(Format).ToList())));
        }

        /// <summary>
        /// Writes the rows of an entry list in its shown columns: all of them or the selected ones, with
        /// a heading row per group when <paramref name="groups"/> is set and the list is grouped.
        /// </summary>
        public void ExportList(ListControl list, bool groups, bool selectionOnly)
        {
            List<Column> columns = list.Columns.VisibleItems.ToList();
            // With selectionOnly, only selected rows whose LastColumn is null are kept, and from
            // each the object in Items[0] is taken.
            IEnumerable<object> items = selectionOnly
                ? list.SelectedItems.Where(row => row.LastColumn == null).Select(row => row.Items[0])
                : list.Items;
            // Only the first grouped column is used. When groups is false or nothing is grouped,
            // no heading rows are made.
            Column? grouped = groups ? list.Columns.GroupedItems.FirstOrDefault() : null;

            var rows = new List<(bool, List<string>)>();
            string? group = null;
            foreach (object item in items)
            {
                if (grouped != null)
                {
                    // The group text comes from the column's group accessor, else its formatted
                    // accessor, else its raw accessor.
                    string current = Format((grouped.GroupItemAccessor ?? grouped.ColumnItemFormattedAccessor ?? grouped.ColumnItemAccessor)(item));
                    // A heading is added whenever the group text differs from the previous item's.
                    // Items of one group therefore get one heading only if they arrive next to
                    // each other; if a group appears again after another, its heading appears
                    // again.
                    if (current != group)
                    {
                        group = current;
                        rows.Add((true, new List<string> { current }));
                    }
                }
                rows.Add((false, columns.Select(c => Format((c.ColumnItemFormattedAccessor ?? c.ColumnItemAccessor)(item))).ToList()));
            }
            // Checked after the loop, so a list with no items, or a selection with no matching
            // rows, raises an exception and no file is written.
            if (rows.Count == 0)
            {
                throw new Exception("Keine Vorgänge verfügbar.");
            }
            Write(Properties.Resources.Entries, new[] { ("Stand:", DateTime.Now.ToString()) }, columns.Select(c => c.Caption).ToList(), rows);
        }

        /// <summary>
        /// Null becomes an empty cell. Decimals use the program's number format and dates their
        /// short date form, so HTML cells read like the screen rather than raw ToString output.
        /// </summary>
        private static string Format(object? value) => value switch
        {
            null => string.Empty,
            decimal number => number.ToString(Global.NumberFormat),
            DateTime date => date.ToShortDateString(),
            _ => value.ToString() ?? string.Empty,
        };

        /// <summary>
        /// The writer is disposed at the end of the method, which flushes and closes the file. Cell
        /// and title text go through XmlWriter, which escapes markup characters.
        /// </summary>
        private void Write(string title, IEnumerable<(string Name, string Value)> info, List<string> columns, IEnumerable<(bool IsGroup, List<string> Cells)> rows)
        {
            // Leaving out the XML declaration makes the file start with the HTML doctype.
            var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
            using XmlWriter writer = XmlWriter.Create(path, settings);
            writer.WriteDocType("html", null, null, null);
            writer.WriteStartElement("html");
            writer.WriteStartElement("head");
            writer.WriteStartElement("meta");
            writer.WriteAttributeString("charset", "utf-8");
            writer.WriteEndElement();
            writer.WriteElementString("title", title);
            writer.WriteElementString("style",
                "body{font-family:Segoe UI,Arial,sans-serif;font-size:10pt} th{text-align:left;border-bottom:1px solid #6593cf}"
                + " td.group{font-weight:bold;color:#7ba4e0;padding-top:8px} td.info{font-weight:bold}");
            writer.WriteEndElement();
            writer.WriteStartElement("body");
            writer.WriteElementString("h1", title);

            writer.WriteStartElement("table");
            // Info pairs with an empty value are skipped.
            foreach (var (name, value) in info.Where(i => !string.IsNullOrEmpty(i.Value)))
            {
                writer.WriteStartElement("tr");
                writer.WriteStartElement("td");
                writer.WriteAttributeString("class", "info");
                writer.WriteString(name);
                writer.WriteEndElement();
                writer.WriteElementString("td", value);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteElementString("br", string.Empty);
            writer.WriteStartElement("table");
            writer.WriteAttributeString("cellspacing", "0");
            writer.WriteAttributeString("cellpadding", "4");
            writer.WriteStartElement("tr");
            foreach (string column in columns)
            {
                writer.WriteElementString("th", column);
            }
            writer.WriteEndElement();
            foreach (var (isGroup, cells) in rows)
            {
                writer.WriteStartElement("tr");
                if (isGroup)
                {
                    writer.WriteStartElement("td");
                    writer.WriteAttributeString("class", "group");
                    // A group row has a single cell spanning every column. Only cells[0] is
                    // written, since ExportList builds heading rows with exactly one string.
                    writer.WriteAttributeString("colspan", columns.Count.ToString());
                    writer.WriteString(cells[0]);
                    writer.WriteEndElement();
                }
                else
                {
                    foreach (string cell in cells)
                    {
                        writer.WriteElementString("td", cell);
                    }
                }
                writer.WriteEndElement();
            }
            // These three closes end the data table, then body, then html, in the reverse order
            // they were opened.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
