/*
 * Exports a statistic as an HTML report or an Excel workbook, and saves bitmaps as PNG, then opens
 * each written file with the shell's default program. Both exports reject a null statistic, and
 * also one with no chart type selected and no series. Each then builds a StatisticsTable for the
 * view model's group type and stops if it yields no rows. The report header carries the title, the
 * view model's date range, and either the localized all-accounts text or a comma-joined list of
 * the selected account names. In both exports, any exception, including these checks, is shown as
 * a warning message box instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Windows;
using calraFen.Export;
using calraFen.Statistics;
using valbeZa.Export;
using valbeZa.Properties;

namespace valbeZa.Statistics {
  public static class korStatisticExport {
    public static void Export(bralevoStatistics statistic, string exportFileName, ChartType selectedChartType, BaseGraphViewModel BaseGraphViewModel, VehicleViewModel VehicleViewModel) {
      try {
        // The check throws so its message reaches the catch below, where it is shown to the user.
        if (statistic == null || (selectedChartType == ChartType.None && statistic.Series.Count == 0)) {
          throw new Exception(Resources.SelectBarChartToPrint);
        }

        StringCollection columns;
        ExportEntries entries;
        ToExport(statistic, selectedChartType, BaseGraphViewModel, out columns, out entries);

        // ToExport leaves entries empty when no table can be built, so a null table also ends
        // here.
        if (entries.Count == 0) {
          throw new Exception(Resources.NoValuesAvailable);
        }
        HTMLExport export = new HTMLExport(exportFileName);

        // The names are copied in the dictionary's enumeration order.
        var Accounts = BaseGraphViewModel.GetSelectedAccounts();
        var AccountsString = new string[Accounts.Count];
        var idx = 0;
        foreach (var Account in Accounts.Values) {
          AccountsString[idx++] = Account;
        }

        // When the selected count equals the number of stored accounts, for example 3 of 3, the
        // header shows the all-accounts text instead of the list.
        export.ExportStatistic(statistic.ChartTitle, BaseGraphViewModel.GetFrom(), BaseGraphViewModel.GetTo(), AccountsString.Length == calraFen.Global.dataStorage.Accounts.Count ? Resources.AllAccounts : string.Join(",", AccountsString), columns, entries);

        if (File.Exists(exportFileName))
          Process.Start(new ProcessStartInfo(exportFileName) { UseShellExecute = true });
      } catch (Exception ex) {
        System.Windows.MessageBox.Show(ex.Message, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
      }
    }


    /// <summary>
    /// Copies the table's column names, and each row as a new object list, into the HTML export's
    /// collections. Both out values are always assigned and are left empty when no table is built.
    /// </summary>
    private static void ToExport(bralevoStatistics statistic, ChartType selectedChartType, BaseGraphViewModel BaseGraphViewModel, out StringCollection columns, out ExportEntries entries) {
      columns = new StringCollection();
      entries = new ExportEntries();

      StatisticsTable table = StatisticsTable.Create(statistic, selectedChartType, BaseGraphViewModel.SelectedGroupType);
      if (table == null) {
        return;
      }

      foreach (string column in table.Columns) {
        columns.Add(column);
      }

      foreach (var row in table.Rows) {
        entries.Add(new List<object>(row));
      }
    }

    /// <summary>
    /// Saving overwrites any existing file. Nothing here catches errors, so they reach the caller.
    /// </summary>
    public static void SaveImage(System.Drawing.Bitmap bmp, string fileName) {
      bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
      if (File.Exists(fileName))
        Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
    }

    public static void ExcelExport(bralevoStatistics statistic, string exportFileName, ChartType selectedChartType, BaseGraphViewModel BaseGraphViewModel, VehicleViewModel VehicleViewModel) {
      try {
        if (statistic == null || (selectedChartType == ChartType.None && statistic.Series.Count == 0)) {
          throw new Exception(Resources.SelectBarChartToPrint);
        }

        var table = StatisticsTable.Create(statistic, selectedChartType, BaseGraphViewModel.SelectedGroupType);
        if (table == null || table.Rows.Count == 0) {
          throw new Exception(Resources.NoValuesAvailable);
        }

        var Accounts = BaseGraphViewModel.GetSelectedAccounts();
        var AccountsString = new string[Accounts.Count];
        var idx = 0;
        foreach (var Account in Accounts.Values) {
          AccountsString[idx++] = Account;
        }

        // The workbook bytes are built in memory and written in one call, replacing any existing
        // file at that path.
        File.WriteAllBytes(exportFileName, StatisticsWorkbook.Create(statistic.ChartTitle, BaseGraphViewModel.GetFrom(), BaseGraphViewModel.GetTo(), AccountsString.Length == calraFen.Global.dataStorage.Accounts.Count ? Resources.AllAccounts : string.Join(",", AccountsString), table));
        if (File.Exists(exportFileName))
          Process.Start(new ProcessStartInfo(exportFileName) { UseShellExecute = true });
      } catch (Exception ex) {
        System.Windows.MessageBox.Show(ex.Message, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
      }
    }
  }
}
