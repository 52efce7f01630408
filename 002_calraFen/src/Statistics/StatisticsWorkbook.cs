using calraFen.Export;
using System.Globalization;
using calraFen.Properties;
using OfficeOpenXml;

namespace calraFen.Statistics;

/// <summary>
/// Exports a statistic series as an XLSX workbook: a header block (title, account,
/// period, timestamp), followed by the header row and the data rows.
/// </summary>
public static class StatisticsWorkbook
{
    /// <summary>
    /// Writes a header block and the given tabular data to an XLSX package.
    /// Decimals are written with a two-digit number format, dates with the short date
    /// format, everything else untouched, so values stay sortable and numeric.
    /// Throws <see cref="InvalidOperationException"/> when there is no data.
    /// </summary>
    public static byte[] Create(string title, DateTime from, DateTime to, string accountName, IReadOnlyList<string> columns, IEnumerable<IReadOnlyList<object?>> rows)
    {
        ExcelLicense.Apply();

        using var package = new ExcelPackage();
        var sheet = package.Workbook.Worksheets.Add("Export");
        var shortDate = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;

        var line = 1;
        sheet.Cells[line, 1].Value = "Auswertung";
        sheet.Cells[line++, 2].Value = title;
        sheet.Cells[line, 1].Value = "Konto";
        sheet.Cells[line++, 2].Value = accountName;
        sheet.Cells[line, 1].Value = "Startdatum";
        sheet.Cells[line, 2].Style.Numberformat.Format = shortDate;
        sheet.Cells[line++, 2].Value = from;
        sheet.Cells[line, 1].Value = "Enddatum";
        sheet.Cells[line, 2].Style.Numberformat.Format = shortDate;
        sheet.Cells[line++, 2].Value = to;
        sheet.Cells[line, 1].Value = "Stand";
        sheet.Cells[line, 2].Style.Numberformat.Format = shortDate;
        sheet.Cells[line++, 2].Value = DateTime.Now;
        // Leaves one blank row. The header block fills rows 1 to 5, row 6 stays empty, column
        // names go in row 7 and data starts in row 8.
        line++;

        var column = 1;
        foreach (var column_name in columns)
        {
            sheet.Cells[line, column++].Value = column_name;
        }

        var any = false;
        foreach (var row in rows)
        {
            any = true;
            // Incremented before writing, so the first data row lands directly below the column
            // names.
            line++;
            // Each row restarts at column 1. Shorter rows leave their trailing cells empty.
            column = 1;
            foreach (var value in row)
            {
                if (value is decimal)
                {
                    // Only decimal gets this format; double or int values keep the default.
                    sheet.Cells[line, column].Style.Numberformat.Format = "#,##0.00";
                }
                else if (value is DateTime)
                {
                    sheet.Cells[line, column].Style.Numberformat.Format = shortDate;
                }
                sheet.Cells[line, column].Value = value;
                column++;
            }
        }

        // The check runs only after the single pass over rows, so a lazy sequence is enumerated
        // once. With no rows the half-filled package is disposed and nothing is returned.
        if (!any)
        {
            throw new InvalidOperationException(Resources.NoValuesAvailable);
        }

        return package.GetAsByteArray();
    }

    /// <summary>
    /// Converts an already computed statistic table and writes it to an XLSX
    /// package (<see cref="Create(string, DateTime, DateTime, string, IReadOnlyList{string}, IEnumerable{IReadOnlyList{object?}})"/>).
    /// </summary>
    public static byte[] Create(string title, DateTime from, DateTime to, string accountName, StatisticsTable table)
        => Create(title, from, to, accountName, table.Columns, table.Rows);
}
