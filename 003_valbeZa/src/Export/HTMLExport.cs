/*
 * Writes a list view or a statistics table to an HTML file through an XmlWriter kept in a field.
 * Both export methods create that writer on the path given to the constructor and store it in the
 * field so the private helpers can append to it. The writer is disposed at the end of their using
 * block, which flushes and closes the file. The output is a head with title and inline CSS, an h1,
 * a small info table of label/value rows, and then a data table with header, column definitions
 * and one row per entry, optionally broken up by group rows. The helpers open and close elements
 * in matched pairs, so the order of calls decides the nesting, and AddHeader leaves html and body
 * open until AddFooter closes them.
 */
using calraFen;
using calraFen.Export;
using valbeZa.Properties;
using Microsoft.Win32;
using SuperlistView;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Xml;
using System.Linq;
using System.Globalization;
using System.Windows.Controls;
using System.Collections.Generic;

namespace valbeZa.Export
{
    public class HTMLExport
    {
        /// <summary>
        /// Null until an export method assigns it, so any helper called outside an export throws a
        /// NullReferenceException.
        /// </summary>
        XmlWriter writer;
        readonly string path;

        public HTMLExport(string path)
        {
            this.path = path;
        }

        internal void AddCellValue(string value)
        {
            writer.WriteElementString("td", value);
        }

        internal string HTMLEncode(string value)
        {
            return (value ?? string.Empty).Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>
        /// Writes one row per label/value pair, with a bold label cell and a plain value cell.
        /// Pairs whose value is null or empty are skipped, so blank account fields leave no row.
        /// </summary>
        internal void AddColumn(params string[][] values)
        {
            int x = 0;

            foreach (string[] value in values)
            {
                if (!string.IsNullOrEmpty(value[1]))
                {
                    // x % 1 is zero for every x, so each kept pair closes the previous row (once x
                    // > 0) and opens its own tr.
                    if (x % 1 == 0)
                    {
                        if (x > 0) writer.WriteEndElement();
                        writer.WriteStartElement("tr");
                    }

                    writer.WriteStartElement("td");
                    writer.WriteAttributeString("class", "infoHeader");
                    writer.WriteValue(value[0]);
                    writer.WriteEndElement();

                    AddCellValue(value[1]);
                    x++;
                }
            }

            // Closes the last open row; if every pair was skipped, no row was opened and nothing
            // is closed.
            if (x > 0) writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a full tr with one td per value and formats each value by its runtime type.
        /// </summary>
        private void AddCompleteTableLine(object[] vals)
        {
                AddNewTableLine();

                foreach (object val in vals)
                {
                    if (val is DateTime)
                    {
                        DateTime dt = (DateTime)val;
                        // Uses the current UI culture's short date pattern, so a DateTime of March
                        // 5, 2024 becomes "3/5/2024" under en-US.
                        writer.WriteElementString("td", dt.ToString(CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern));
                    }
                    else
                        if (val is decimal)
                    {
                        decimal dec = (decimal)val;
                        // "N" adds group separators and two decimals in the current culture, so
                        // 1234.5 becomes "1,234.50" under en-US.
                        writer.WriteElementString("td", dec.ToString("N"));
                    }
                    else
                    {
                        // Null values become an empty cell, not a missing one, so the cells stay
                        // aligned with the header.
                        writer.WriteElementString("td", val?.ToString() ?? string.Empty);
                    }
                }

            CloseTableLine();
        }

        /// <summary>
        /// Opens html and body and leaves them open. AddFooter must follow once the tables are
        /// written, or the document stays unclosed.
        /// </summary>
        private void AddHeader(string title)
        {
            writer.WriteStartElement("html");
            writer.WriteStartElement("head");
            writer.WriteElementString("title", "calraFen Export für " + title);
            writer.WriteStartElement("style");
            writer.WriteAttributeString("type", "text/css");
            writer.WriteValue("* {font-family:Arial;} "
                + "th{font-weight:bold;text-align:left;} "
                + "tfoot{font-size:smaller;} "
                + ".red {color:red;} "
                + ".group{font-style:italic;} "
                + "tbody{font-size:smaller;} "
                + ".infoHeader{font-weight:bold;}");
            writer.WriteEndElement(); // style
            writer.WriteEndElement(); // head
            writer.WriteStartElement("body");

            writer.WriteElementString("h1", title);
        }

        private void AddFooter()
        {
            writer.WriteEndElement(); // body
            writer.WriteEndElement(); // html
        }

        private void AddNewTableLine()
        {
            writer.WriteStartElement("tr");
        }

        private void CloseTableLine()
        {
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a single cell spanning columnCount columns, styled italic through the .group rule
        /// in the header CSS.
        /// </summary>
        private void AddGroupLine(string groupLabel, int columnCount)
        {
            AddNewTableLine();
            writer.WriteStartElement("td");
            writer.WriteAttributeString("colspan", columnCount.ToString());
            writer.WriteAttributeString("class", "group");
            writer.WriteValue(groupLabel);
            writer.WriteEndElement();
            CloseTableLine();
        }

        /// <summary>
        /// Builds one row of values for item. The formatted accessor takes precedence over the raw
        /// one, and a column with neither gives an empty string. Raw DateTime or decimal values are
        /// then formatted by AddCompleteTableLine.
        /// </summary>
        private void AddDataRow(Column[] columns, object item)
        {
            object[] values = new object[columns.Length];

            for (int index = 0; index < columns.Length; index++)
            {
                Column column = columns[index];
                object value = string.Empty;

                if (column.ColumnItemFormattedAccessor != null)
                {
                    value = column.ColumnItemFormattedAccessor(item);
                }
                else if (column.ColumnItemAccessor != null)
                {
                    value = column.ColumnItemAccessor(item);
                }

                values[index] = value ?? string.Empty;
            }

            AddCompleteTableLine(values);
        }

        /// <summary>
        /// Turns a null result or any exception into an empty string. When Global.CurrentAccount is
        /// null, each account lambda throws on the member access, yields "", and AddColumn then
        /// drops that row.
        /// </summary>
        private static string SafeText(Func<string> accessor)
        {
            try
            {
                return accessor() ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Formats the decimal with the given format, so with "F2" the value 1234.5 becomes
        /// "1234.50" with the culture's decimal separator. An exception gives "".
        /// </summary>
        private static string SafeText(Func<decimal> accessor, string format)
        {
            try
            {
                return accessor().ToString(format);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Takes the first non-null value from, in order, the group accessor, the formatted
        /// accessor and the raw accessor, and returns "" when all three give null.
        /// </summary>
        private static string ResolveGroupLabel(Column groupedColumn, object item)
        {
            object value = null;

            if (groupedColumn.GroupItemAccessor != null)
            {
                value = groupedColumn.GroupItemAccessor(item);
            }

            value ??= groupedColumn.ColumnItemFormattedAccessor?.Invoke(item);
            value ??= groupedColumn.ColumnItemAccessor?.Invoke(item);

            return value?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Labels a row by its first item through its last column and returns "" when the row,
        /// column, items or first item is missing.
        /// </summary>
        private static string ResolveGroupLabel(RowIdentifier row)
        {
            if (row?.LastColumn == null || row.Items == null || row.Items.Length == 0 || row.Items[0] == null)
            {
                return string.Empty;
            }

            return ResolveGroupLabel(row.LastColumn, row.Items[0]);
        }

        /// <summary>
        /// Writes an info table with account and date range, then a table with the given column
        /// captions and one row per entry. The first column is left-aligned and all others are
        /// right-aligned.
        /// </summary>
        public void ExportStatistic(string title, DateTime from, DateTime to, string accountName, StringCollection columns, ExportEntries entries)
        {
            // An empty set aborts before the file is created or overwritten.
            if (entries.Count == 0) throw new Exception("Keine Werte verfügbar.");

            // No XML declaration, so the file starts directly with the html element; indenting
            // only affects readability.
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true,
            };

            // Assigning the field inside the using lets the helpers write through it, and
            // disposing w at the end flushes the file.
            using (XmlWriter w = writer = XmlWriter.Create(path, settings))
            {
                AddHeader(title);

                // head
                writer.WriteStartElement("table");
                writer.WriteStartElement("tbody");
                AddColumn(new string[] { "Konto:", accountName }, new string[] { "Startdatum:", from.ToString("d") }, new string[] { "Enddatum:", to.ToString("d") }, new string[] { "Stand:", DateTime.Now.ToString() });
                // These two end calls close the tbody and table opened just above.
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteElementString("br", string.Empty);
                writer.WriteStartElement("table");
                writer.WriteAttributeString("rules", "rows");
                writer.WriteAttributeString("cellspacing", "0");
                writer.WriteAttributeString("cellpadding", "5");

                writer.WriteStartElement("colgroup");
                for (int i = 0; i < columns.Count; i++)
                {
                    writer.WriteStartElement("col");
                    if (i > 0)
                    {
                        writer.WriteAttributeString("style", "text-align:right;");
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteStartElement("thead");
                AddNewTableLine();
                foreach (string col in columns)
                {
                    writer.WriteElementString("th", col);

                }
                CloseTableLine();
                writer.WriteEndElement();

                writer.WriteStartElement("tbody");

                // Each entry is copied into an array because AddCompleteTableLine takes object[].
                foreach (List<object> vals in entries)
                {
                    object[] valsArray = new object[vals.Count];
                    vals.CopyTo(valsArray, 0);
                    AddCompleteTableLine(valsArray);
                }

                writer.WriteEndElement();
                writer.WriteEndElement();

                AddFooter();
            }
        }

        /// <summary>
        /// Exports the list's visible columns for all entries or only the selected ones. With
        /// groups set, a group row is inserted whenever the label of the last grouped column
        /// changes. Throws before writing if there are no columns or no entries.
        /// </summary>
        internal void ExportCurrentView(ListControl listControl, bool groups, bool selectionOnly)
        {
            if (listControl == null)
            {
                throw new ArgumentNullException(nameof(listControl));
            }

            Column[] columns = listControl.Columns.ToArray();

            if (columns.Length == 0)
            {
                throw new Exception("Keine Vorgänge verfügbar.");
            }

            // ToList materialises the entries so the count check and the later loop see the same
            // set.
            var entries = (selectionOnly ? EntriesListHelper.GetSelectedEntriesFromList(listControl) : EntriesListHelper.GetEntriesFromList(listControl)).Cast<object>().ToList();

            if (entries.Count == 0)
            {
                throw new Exception("Keine Vorgänge verfügbar.");
            }

            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true,
            };

            using (XmlWriter w = writer = XmlWriter.Create(path, settings))
            {
                // With no current account the title and h1 are empty, and every account row below
                // is dropped by AddColumn.
                string title = Global.CurrentAccount == null ? string.Empty : SafeText(() => Global.CurrentAccount.Accountname);
                AddHeader(title);

                writer.WriteStartElement("table");
                writer.WriteStartElement("tbody");
                AddColumn(
                    new string[] { "Kontonummer:", SafeText(() => Global.CurrentAccount.Accountnumber) },
                    new string[] { "Kontotyp:", SafeText(() => Global.CurrentAccount.AccountType) },
                    new string[] { "Bank:", SafeText(() => Global.CurrentAccount.Bank) },
                    new string[] { "BLZ:", SafeText(() => Global.CurrentAccount.BankCode) },
                    new string[] { "BIC:", SafeText(() => Global.CurrentAccount.Bic) },
                    new string[] { "IBAN:", SafeText(() => Global.CurrentAccount.Iban) },
                    new string[] { "Währung:", SafeText(() => Global.CurrentAccount.Currency) },
                    new string[] { "Besitzer:", SafeText(() => Global.CurrentAccount.Owner) },
                    new string[] { "Wert zu Kontobeginn:", SafeText(() => Global.CurrentAccount.InitialValue, "F2") },
                    new string[] { "Stand:", DateTime.Now.ToString() });
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteElementString("br", string.Empty);
                writer.WriteStartElement("table");
                writer.WriteAttributeString("rules", "rows");
                writer.WriteAttributeString("cellspacing", "0");
                writer.WriteAttributeString("cellpadding", "5");

                writer.WriteStartElement("thead");
                AddNewTableLine();
                foreach (Column col in columns)
                {
                    writer.WriteElementString("th", col.Caption);
                }
                CloseTableLine();
                writer.WriteEndElement();

                writer.WriteStartElement("colgroup");
                foreach (Column col in columns)
                {
                    writer.WriteStartElement("col");

                    // Left is the default alignment. Any other alignment writes its lowercased
                    // enum name, so Right becomes "text-align:right;".
                    if (col.Alignment != Alignment.Left)
                    {
                        writer.WriteAttributeString("style", "text-align:" + col.Alignment.ToString().ToLowerInvariant() + ";");
                    }

                    // The debit column is marked with the .red class from the header CSS.
                    if (col.Name == Global.dataStorage.Entries.DebitColumn.ColumnName)
                    {
                        writer.WriteAttributeString("class", "red");
                    }

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteStartElement("tbody");

                // Only the innermost (last) grouped column drives the group rows.
                Column groupedColumn = groups ? listControl.Columns.GroupedItems.LastOrDefault() : null;
                string currentGroupLabel = null;
                bool hasCurrentGroupLabel = false;

                foreach (object item in entries)
                {
                    if (item == null)
                    {
                        continue;
                    }

                    if (groupedColumn != null)
                    {
                        string groupLabel = ResolveGroupLabel(groupedColumn, item);

                        // The flag makes the first item always emit a group row, even when its
                        // label is empty. A label is emitted again whenever it differs ordinally
                        // from the previous item's, so non-adjacent items with the same label get
                        // separate group rows.
                        if (!hasCurrentGroupLabel || !string.Equals(currentGroupLabel, groupLabel, StringComparison.Ordinal))
                        {
                            AddGroupLine(groupLabel, columns.Length);
                            currentGroupLabel = groupLabel;
                            hasCurrentGroupLabel = true;
                        }
                    }

                    AddDataRow(columns, item);
                }

                writer.WriteEndElement();
                writer.WriteEndElement();

                AddFooter();
            }
        }
    }
}
