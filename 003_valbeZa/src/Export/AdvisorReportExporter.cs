/*
 * Builds a two-sheet Excel workbook from an AdvisorReportData and saves it to a path. Export fills
 * the category sheet first and then the sheet of notable transactions, so the sheets appear in
 * that order. The category sheet has a short info block and a column header. For each category
 * group it writes a section header when that kind first occurs, then a bold summary row and
 * indented recipient rows. A legend closes the sheet. A running row counter carries the position
 * through these steps, and shared helpers apply header styling, section fills and number formats.
 */
namespace valbeZa.Export;

using calraFen.Export;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Drawing;
using System.IO;
using System.Linq;
using System;

public static class AdvisorReportExporter
{
    /// <summary>
    /// Sets how far the fill reaches on category and section rows. The column headers and the
    /// legend merges use the literal 8, so all of them must change together.
    /// </summary>
    private const int LastColumn = 8; // H

    public static void Export(AdvisorReportData data, string path)
    {
        ExcelLicense.Apply();
        using var package = new ExcelPackage();

        BuildCategorySheet(package, data);
        BuildNotableSheet(package, data);

        package.SaveAs(new FileInfo(path));
    }

    private static void BuildCategorySheet(ExcelPackage package, AdvisorReportData data)
    {
        var ws = package.Workbook.Worksheets.Add("Ausgaben & Einnahmen");
        // Rows 1 to 3 hold period, accounts and creation date. Row 4 stays empty, so the column
        // header lands on row 5 and the first group on row 6.
        int row = 1;

        ws.Cells[row, 1].Value = "Zeitraum";
        ws.Cells[row, 1].Style.Font.Bold = true;
        ws.Cells[row, 2].Value = $"{data.PeriodStart:MMMM yyyy} – {data.PeriodEnd:MMMM yyyy} ({data.TotalMonths} Monate)";
        row++;

        ws.Cells[row, 1].Value = "Konten";
        ws.Cells[row, 1].Style.Font.Bold = true;
        ws.Cells[row, 2].Value = string.Join(", ", data.AccountNames);
        row++;

        ws.Cells[row, 1].Value = "Erstellt am";
        ws.Cells[row, 1].Style.Font.Bold = true;
        ws.Cells[row, 2].Value = DateTime.Today.ToString("dd.MM.yyyy");
        row += 2;

        ws.Cells[row, 1].Value = "Kategorie / Empfänger";
        ws.Cells[row, 2].Value = "Ø / Monat";
        ws.Cells[row, 3].Value = "Min / Monat";
        ws.Cells[row, 4].Value = "Max / Monat";
        ws.Cells[row, 5].Value = $"Monate mit Buchung (von {data.TotalMonths})";
        ws.Cells[row, 6].Value = "Regelmäßigkeit";
        ws.Cells[row, 7].Value = "Transaktionen";
        ws.Cells[row, 8].Value = "Gesamt (Zeitraum)";
        StyleHeader(ws.Cells[row, 1, row, 8]);
        row++;

        // Each section total adds up the monthly averages of the groups of that kind, so it is an
        // amount per month, not a period sum.
        var totalExpenses = data.CategoryGroups.Where(g => !g.IsIncome).Sum(g => g.MonthlyAvg);
        var totalIncome = data.CategoryGroups.Where(g => g.IsIncome).Sum(g => g.MonthlyAvg);

        // Each section header is written once, just before the first group of its kind. The sheet
        // is only split cleanly when CategoryGroups lists all expenses together and all income
        // together. For example, the order expense, expense, income puts AUSGABEN above the first
        // group and EINNAHMEN above the third.
        bool expensesWritten = false;
        bool incomeWritten = false;
        foreach (var cat in data.CategoryGroups)
        {
            if (!cat.IsIncome && !expensesWritten)
            {
                WriteSectionHeader(ws, row, "AUSGABEN", totalExpenses);
                row++;
                expensesWritten = true;
            }
            else if (cat.IsIncome && !incomeWritten)
            {
                WriteSectionHeader(ws, row, "EINNAHMEN", totalIncome);
                row++;
                incomeWritten = true;
            }

            ws.Cells[row, 1].Value = cat.CategoryName;
            ws.Cells[row, 2].Value = cat.MonthlyAvg;
            ws.Cells[row, 3].Value = cat.MonthlyMin;
            ws.Cells[row, 4].Value = cat.MonthlyMax;
            ws.Cells[row, 5].Value = cat.ActiveMonths;
            ws.Cells[row, 6].Value = RegularityLabel(cat);
            ws.Cells[row, 7].Value = cat.TxnCount;
            ws.Cells[row, 8].Value = cat.PeriodTotal;

            // Summary rows are bold and filled across all LastColumn columns, with one fill for
            // income and another for expenses.
            var color = cat.IsIncome ? Color.FromArgb(220, 240, 220) : Color.FromArgb(240, 220, 220);
            for (int col = 1; col <= LastColumn; col++)
            {
                ws.Cells[row, col].Style.Font.Bold = true;
                ws.Cells[row, col].Style.Fill.PatternType = ExcelFillStyle.Solid;
                ws.Cells[row, col].Style.Fill.BackgroundColor.SetColor(color);
            }
            SetCurrencyFormat(ws, row, 2, 4);
            ws.Cells[row, 8].Style.Numberformat.Format = "#,##0.00";
            // Fluctuating and one-off groups get a distinct font colour in the regularity column.
            if (cat.Regularity == Regularity.Fluctuating || cat.Regularity == Regularity.OneOff)
                ws.Cells[row, 6].Style.Font.Color.SetColor(Color.FromArgb(150, 70, 0));
            row++;

            // Recipient rows only carry the average, active months and transaction count; min,
            // max, regularity and period total stay empty. The grouped remainder row shows its
            // merchant count and is italic.
            foreach (var rec in cat.Recipients)
            {
                ws.Cells[row, 1].Value = rec.IsSonstiges ? $"  Sonstiges ({rec.SonstigesCount} Händler)" : "  " + rec.Recipient;
                ws.Cells[row, 2].Value = rec.MonthlyAvg;
                ws.Cells[row, 2].Style.Numberformat.Format = "#,##0.00";
                ws.Cells[row, 5].Value = rec.ActiveMonths;
                ws.Cells[row, 7].Value = rec.TxnCount;
                if (rec.IsSonstiges)
                    ws.Cells[row, 1].Style.Font.Italic = true;
                row++;
            }
        }

        // One empty row separates the last recipient row from the legend, and the legend advances
        // row through its ref parameter.
        row++;
        WriteLegend(ws, ref row, data.TotalMonths);

        // Dimension is not null here because the info block is always written. Auto-fit runs
        // first; then column 1 is capped at 50, column 2 is capped at 35, and column 6 is widened
        // to at least 24.
        ws.Cells[ws.Dimension.Address].AutoFitColumns();
        ws.Column(1).Width = Math.Min(ws.Column(1).Width, 50);
        ws.Column(2).Width = Math.Min(ws.Column(2).Width, 35);
        ws.Column(6).Width = Math.Max(ws.Column(6).Width, 24);
    }

    /// <summary>
    /// Writes a heading and then one row per term, with the explanation merged across columns 2 to
    /// 8. The period length is inserted into the average and active-month texts.
    /// </summary>
    private static void WriteLegend(ExcelWorksheet ws, ref int row, int totalMonths)
    {
        ws.Cells[row, 1].Value = "Lesehilfe";
        ws.Cells[row, 1].Style.Font.Bold = true;
        row++;
        var entries = new[]
        {
            ("Ø / Monat", $"Gesamtbetrag des Zeitraums geteilt durch {totalMonths} Monate. Monate ohne Buchung zählen als 0 €."),
            ("Min / Max / Monat", "Schwächster und stärkster Einzelmonat des Zeitraums."),
            ("Monate mit Buchung", $"In wie vielen der {totalMonths} Monate die Kategorie überhaupt vorkommt."),
            ("Regelmäßig", "In jedem Monat vorhanden, ohne auffällige Ausschläge."),
            ("Schwankend", "In jedem Monat vorhanden, aber mindestens ein Monat doppelt so hoch wie der Durchschnitt."),
            ("Unregelmäßig", "In einzelnen Monaten gar nicht vorhanden."),
            ("Einmalig", "Nur in einem einzigen Monat des Zeitraums vorhanden.")
        };
        foreach (var (term, explanation) in entries)
        {
            ws.Cells[row, 1].Value = term;
            ws.Cells[row, 1].Style.Font.Italic = true;
            ws.Cells[row, 2].Value = explanation;
            ws.Cells[row, 2, row, 8].Merge = true;
            row++;
        }
    }

    /// <summary>
    /// Only Fluctuating adds the spike factor, with at most one decimal: 2.46 gives "Schwankend
    /// (Spitze 2.5× Ø)", using the current culture's decimal separator. Unlisted values give an
    /// empty cell.
    /// </summary>
    private static string RegularityLabel(CategoryGroup group) => group.Regularity switch
    {
        Regularity.Regular => "Regelmäßig",
        Regularity.Fluctuating => $"Schwankend (Spitze {group.SpikeFactor:0.#}× Ø)",
        Regularity.Irregular => "Unregelmäßig",
        Regularity.OneOff => "Einmalig",
        _ => ""
    };

    /// <summary>
    /// Writes one row per notable transaction under a four-column header, in the order given.
    /// Negative amounts are shown in dark red.
    /// </summary>
    private static void BuildNotableSheet(ExcelPackage package, AdvisorReportData data)
    {
        var ws = package.Workbook.Worksheets.Add("Auffällige Beträge");
        int row = 1;

        ws.Cells[row, 1].Value = "Datum";
        ws.Cells[row, 2].Value = "Kategorie";
        ws.Cells[row, 3].Value = "Empfänger";
        ws.Cells[row, 4].Value = "Betrag";
        StyleHeader(ws.Cells[row, 1, row, 4]);
        row++;

        foreach (var t in data.NotableTransactions)
        {
            ws.Cells[row, 1].Value = t.MonthDate;
            ws.Cells[row, 1].Style.Numberformat.Format = "MMM YYYY";
            ws.Cells[row, 2].Value = t.CategoryName;
            ws.Cells[row, 3].Value = t.Recipient;
            ws.Cells[row, 4].Value = t.Amount;
            ws.Cells[row, 4].Style.Numberformat.Format = "#,##0.00";
            if (t.Amount < 0) ws.Cells[row, 4].Style.Font.Color.SetColor(Color.DarkRed);
            row++;
        }

        ws.Cells[ws.Dimension.Address].AutoFitColumns();
    }

    /// <summary>
    /// Gives a header range bold white wrapped text on a dark fill; both sheets use it.
    /// </summary>
    private static void StyleHeader(ExcelRange range)
    {
        range.Style.Font.Bold = true;
        range.Style.WrapText = true;
        range.Style.Fill.PatternType = ExcelFillStyle.Solid;
        range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(50, 50, 50));
        range.Style.Font.Color.SetColor(Color.White);
    }

    /// <summary>
    /// Writes the label and its per-month total in column 2, and fills the row in grey up to
    /// LastColumn.
    /// </summary>
    private static void WriteSectionHeader(ExcelWorksheet ws, int row, string text, decimal monthlyAvg)
    {
        ws.Cells[row, 1].Value = text;
        ws.Cells[row, 1].Style.Font.Bold = true;
        ws.Cells[row, 2].Value = monthlyAvg;
        ws.Cells[row, 2].Style.Font.Bold = true;
        ws.Cells[row, 2].Style.Numberformat.Format = "#,##0.00";
        ws.Cells[row, 1, row, LastColumn].Style.Fill.PatternType = ExcelFillStyle.Solid;
        ws.Cells[row, 1, row, LastColumn].Style.Fill.BackgroundColor.SetColor(Color.FromArgb(200, 200, 200));
    }

    /// <summary>
    /// Both bounds are inclusive: 2 to 4 formats columns B, C and D.
    /// </summary>
    private static void SetCurrencyFormat(ExcelWorksheet ws, int row, int colFrom, int colTo)
    {
        for (int c = colFrom; c <= colTo; c++)
            ws.Cells[row, c].Style.Numberformat.Format = "#,##0.00";
    }
}
