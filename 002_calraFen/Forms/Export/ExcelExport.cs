using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using calraFen.Export;
using OfficeOpenXml;

namespace calraFen
{
    /// <summary>
    /// Writes tables of the program to Excel workbooks: the rows of an entry list or the values of a statistic.
    /// </summary>
    public static class ExcelExport
    {
        /// <summary>Asks for a file and writes the rows of the entry list in its shown columns to it.</summary>
        public static void Export(BinaryComponents.SuperList.ListControl list)
        {
            using var dialog = new SaveFileDialog
            {
                Filter = "Excel-Arbeitsmappe (*.xlsx)|*.xlsx",
                FileName = Properties.Resources.Entries + ".xlsx",
            };
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            List<Column> columns = list.Columns.VisibleItems.ToList();
            ExcelLicense.Apply();
            using var package = new ExcelPackage();
            ExcelWorksheet sheet = package.Workbook.Worksheets.Add(Properties.Resources.Entries);
            for (int c = 0; c < columns.Count; c++)
            {
                sheet.Cells[1, c + 1].Value = columns[c].Caption;
                sheet.Cells[1, c + 1].Style.Font.Bold = true;
            }
            int row = 2;
            foreach (object item in list.Items)
            {
                for (int c = 0; c < columns.Count; c++)
                {
                    SetCell(sheet, row, c + 1, columns[c].ColumnItemAccessor(item));
                }
                row++;
            }
            package.SaveAs(new FileInfo(dialog.FileName));
        }

        /// <summary>
        /// Writes the values of a statistic, one row per entry, under its title, period and accounts
        /// to <paramref name="fileName"/>.
        /// </summary>
        public static void ExportStatistic(string title, DateTime from, DateTime to, string accountName, StringCollection headers, ExportEntries entries, string fileName)
        {
            File.WriteAllBytes(fileName, calraFen.Statistics.StatisticsWorkbook.Create(title, from, to, accountName, headers.Cast<string>().ToList(), entries));
        }

        // Numbers and dates stay numbers and dates, so that the sheet can calculate with them.
        private static void SetCell(ExcelWorksheet sheet, int row, int column, object? value)
        {
            ExcelRange cell = sheet.Cells[row, column];
            switch (value)
            {
                case decimal number:
                    cell.Value = number;
                    cell.Style.Numberformat.Format = "#,##0.00";
                    break;
                case DateTime date:
                    cell.Value = date;
                    cell.Style.Numberformat.Format = "dd.MM.yyyy";
                    break;
                default:
                    cell.Value = value?.ToString();
                    break;
            }
        }
    }
}
