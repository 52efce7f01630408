/*
 * Writes the given entries of the current account to one Excel sheet and saves it to a path. An
 * account info block comes first. Below it is a table with one column per column definition of the
 * list control, and each entry is read through that column's accessors. Number and date formats
 * are gathered per column while cells are written, then applied to whole columns afterwards.
 * Finally an auto-filter is set over the table and the rows above the data are frozen.
 */
namespace valbeZa.Export;

using static calraFen.Data;
using calraFen.Export;
using static calraFen.Global;
using OfficeOpenXml;
using SuperlistView;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public static class ExcelExport
{
    public static void ExportFromEntries(IEnumerable<EntriesRow> entries, ListControl listForColumnDefinitions, string path)
    {
        // A null sequence counts as empty, and an empty list throws before any file is written.
        var entriesList = entries?.ToList() ?? new List<EntriesRow>();

        if (entriesList.Count == 0)
            throw new Exception("Keine Vorgänge verfügbar.");

        ExcelLicense.Apply();

        using var package = new ExcelPackage();
        var worksheet = package.Workbook.Worksheets.Add("Konto");

        int i = 1;
        int j = 1;
        int i20 = 2;

        // Eleven label/value pairs fill rows 1 to 11. The extra increment below leaves row 12
        // empty, so the captions land on row 13 and entries start on row 14.
        worksheet.Cells[i, j].Value = "Konto";
        worksheet.Cells[i++, i20].Value = CurrentAccount.Accountname;
        worksheet.Cells[i, j].Value = "Kontonummer";
        worksheet.Cells[i++, i20].Value = CurrentAccount.Accountnumber;
        worksheet.Cells[i, j].Value = "Kontotyp";
        worksheet.Cells[i++, i20].Value = CurrentAccount.AccountType;
        worksheet.Cells[i, j].Value = "Bank";
        worksheet.Cells[i++, i20].Value = CurrentAccount.Bank;
        worksheet.Cells[i, j].Value = "BLZ";
        worksheet.Cells[i++, i20].Value = CurrentAccount.BankCode;
        worksheet.Cells[i, j].Value = "BIC";
        worksheet.Cells[i++, i20].Value = CurrentAccount.Bic;
        worksheet.Cells[i, j].Value = "IBAN";
        worksheet.Cells[i++, i20].Value = CurrentAccount.Iban;
        worksheet.Cells[i, j].Value = "Währung";
        worksheet.Cells[i++, i20].Value = CurrentAccount.Currency;
        worksheet.Cells[i, j].Value = "Besitzer";
        worksheet.Cells[i++, i20].Value = CurrentAccount.Owner;
        worksheet.Cells[i, j].Value = "Wert zu Kontobeginn";
        worksheet.Cells[i, i20].Style.Numberformat.Format = "#,##0.00";
        worksheet.Cells[i++, i20].Value = CurrentAccount.InitialValue;
        worksheet.Cells[i, j].Value = "Stand";
        worksheet.Cells[i, i20].Style.Numberformat.Format = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
        worksheet.Cells[i++, i20].Value = DateTime.Now;
        i++;

        var visibleColumns = listForColumnDefinitions.Columns.ToList();

        // i0 keeps the caption row for the later format, filter and freeze ranges; i ends on the
        // last entry row.
        int i0 = i;
        int j0 = j;
        Column column;

        for (int k = 0; k < visibleColumns.Count; k++)
        {
            column = visibleColumns[k];
            worksheet.Cells[i, j0++].Value = column.Caption;
        }

        // Holds one number format per column, set by the last decimal or DateTime value seen in
        // that column. Columns with neither stay null and keep the default format.
        string[] xlsx = new string[visibleColumns.Count];

        foreach (EntriesRow item in entriesList)
        {
            i++;

            for (int k = 0; k < visibleColumns.Count; k++)
            {
                column = visibleColumns[k];

                // The formatted accessor is used only when the column also has a background colour
                // accessor. Otherwise the raw accessor is used, or an empty string when there is
                // none.
                object value = column.ColumnItemBackgroundColorAccessor != null && column.ColumnItemFormattedAccessor != null
                    ? column.ColumnItemFormattedAccessor(item)
                    : column.ColumnItemAccessor != null
                        ? column.ColumnItemAccessor(item)
                        : string.Empty;

                var cell = worksheet.Cells[i, j + k];
                if (value is decimal)
                {
                    xlsx[k] = "#,##0.00";
                    cell.Value = value;
                }
                else if (value is DateTime)
                {
                    DateTime date = (DateTime)value;
                    xlsx[k] = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
                    // DateTime.MinValue leaves the cell empty instead of writing a date.
                    if (date != DateTime.MinValue)
                        cell.Value = date;
                }
                else
                {
                    cell.Value = value ?? "";
                }
            }
        }

        for (int k = 0; k < visibleColumns.Count; k++)
        {
            if (xlsx[k] != null)
                worksheet.Cells[i0 + 1, j + k, i, j + k].Style.Numberformat.Format = xlsx[k];
        }

        // The filter spans the caption row through the last entry row. Freezing at i0 + 1 keeps
        // the account block and the captions in view while scrolling.
        worksheet.Cells[i0, j, i, j + visibleColumns.Count - 1].AutoFilter = true;
        worksheet.View.FreezePanes(i0 + 1, j);

        package.SaveAs(new FileInfo(path));
    }
}
