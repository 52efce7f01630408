/*
 * Reads the used range of the workbook's first worksheet into the source table, taking each cell's
 * displayed text. After skipping lines, an optional header row names the columns, and each later
 * row becomes a table row.
 */
using System.Data;
using System.IO;
using System.Linq;
using calraFen.Export;
using OfficeOpenXml;

namespace valbeZa
{
    /// <summary>Reads the first worksheet of an Excel file (.xlsx) into the source table, as the cells show their values.</summary>
    public class ExcelImporter : bralevoImporter
    {
        public override DataTable ReadFile()
        {
            ExcelLicense.Apply();
            using var package = new ExcelPackage(new FileInfo(importFilePath));
            var sheet = package.Workbook.Worksheets.FirstOrDefault();
            // With no worksheet or no used cells, the source table is built for zero columns and
            // no headers.
            if (sheet?.Dimension == null)
                return CreateSourceTable(0, null);

            // Lines are skipped from the used range's first row, not from row 1: if Start.Row is 3
            // and skipLines is 2, reading begins at row 5.
            int firstRow = sheet.Dimension.Start.Row + skipLines;
            int lastRow = sheet.Dimension.End.Row;
            int firstColumn = sheet.Dimension.Start.Column;
            int count = sheet.Dimension.End.Column - firstColumn + 1;

            string[] headers = null;
            if (hasHeaders && firstRow <= lastRow)
            {
                headers = Enumerable.Range(firstColumn, count).Select(c => sheet.Cells[firstRow, c].Text).ToArray();
                firstRow++;
            }
            var table = CreateSourceTable(count, headers);

            int number = 0;
            for (int r = firstRow; r <= lastRow; r++)
            {
                DataRow row = table.NewRow();
                // Column 0 holds a running row number starting at 1, so the cell values are
                // shifted one column right.
                row[0] = ++number;
                for (int i = 0; i < count; i++)
                    row[i + 1] = Clean(sheet.Cells[r, firstColumn + i].Text);
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
