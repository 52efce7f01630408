/*
 * Collects the settings for an advisor report, builds the report and exports it to an Excel file
 * the user picks. The window fills an account list and month/year pickers in its constructor, and
 * takes default thresholds from a fresh AdvisorReportOptions. UpdatePeriodInfo shows a hint text
 * whenever the period changes. BtnCreate_Click checks the period and numbers, asks for the file
 * name, builds an AdvisorReportOptions for AdvisorReport.Build and passes the result to
 * AdvisorReportExporter. It then opens the exported file with the shell and closes with a true
 * result.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using calraFen;
using calraFen.Export;
using valbeZa.Export;

namespace valbeZa.Dialogs
{
	/// <summary>
	/// Pairs a month number (1 to 12) with its name in the current culture for the month combo
	/// boxes.
	/// </summary>
	public class MonthItem
	{
		public int Number { get; }
		public string Name { get; }
		public MonthItem(int number, string name) { Number = number; Name = name; }
	}

	/// <summary>
	/// One selectable account in the list; it raises PropertyChanged so bound check boxes follow
	/// changes to IsSelected.
	/// </summary>
	public class AccountItem : INotifyPropertyChanged
	{
		public System.Guid AccountId { get; }
		public string Name { get; }

		/// <summary>
		/// Every account starts selected.
		/// </summary>
		private bool _isSelected = true;
		public bool IsSelected
		{
			get => _isSelected;
			set { _isSelected = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected))); }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public AccountItem(System.Guid id, string name) { AccountId = id; Name = name; }
	}

	public partial class AdvisorReportWindow : Window
	{
		public System.Func<Window> GetOwnerWindow { get; set; }

		private readonly ObservableCollection<AccountItem> _accountItems = new ObservableCollection<AccountItem>();

		public AdvisorReportWindow()
		{
			InitializeComponent();
			// Items are added before the list is bound, so the list shows them all when it first
			// appears.
			LoadAccounts();
			lbAccounts.ItemsSource = _accountItems;
			InitPeriod();

			var defaults = new AdvisorReportOptions();
			tbLargeThreshold.Text = defaults.LargeTransactionThreshold.ToString();
			tbSonstigesPercent.Text = defaults.SonstigesPercent.ToString();
			tbSonstigesEuro.Text = defaults.SonstigesMinEuro.ToString();
		}

		private void LoadAccounts()
		{
			foreach (var row in Global.dataStorage.Accounts.OrderBy(a => a.Accountname))
			{
				_accountItems.Add(new AccountItem(row.ID, row.Accountname));
			}
		}

		private void InitPeriod()
		{
			var months = Enumerable.Range(1, 12)
				.Select(m => new MonthItem(m, CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(m)))
				.ToList();

			cbFromMonth.ItemsSource = months;
			// Each box gets its own list, so the from and to boxes don't share one collection.
			cbToMonth.ItemsSource = new List<MonthItem>(months);

			var defaultTo = AdvisorReportOptions.DefaultMonthTo;
			// Together with defaultTo this gives a twelve-month span, e.g. month 12 back to month
			// 1 of the same year.
			var defaultFrom = defaultTo.AddMonths(-11);

			var years = Global.dataStorage.Entries
				.Where(e => !e.IsDateNull())
				.Select(e => e.Date.Year)
				.DefaultIfEmpty(System.DateTime.Today.Year)
				.ToList();
			int minYear = System.Math.Min(years.Min(), defaultFrom.Year);
			int maxYear = System.Math.Max(years.Max(), System.DateTime.Today.Year);
			// Caps the range at 51 years, keeping the most recent ones.
			minYear = System.Math.Max(minYear, maxYear - 50);

			// Reversed so the newest year comes first.
			var yearItems = Enumerable.Range(minYear, maxYear - minYear + 1).Reverse().ToList();
			cbFromYear.ItemsSource = yearItems;
			cbToYear.ItemsSource = new List<int>(yearItems);

			SelectMonth(cbFromMonth, cbFromYear, defaultFrom);
			SelectMonth(cbToMonth, cbToYear, defaultTo);

			UpdatePeriodInfo();
		}

		private static void SelectMonth(ComboBox monthBox, ComboBox yearBox, System.DateTime value)
		{
			monthBox.SelectedValue = value.Month;
			yearBox.SelectedItem = value.Year;
		}

		private static System.DateTime? ReadMonth(ComboBox monthBox, ComboBox yearBox)
		{
			// Returns null unless both boxes hold an int, which ReadMonth needs from the month
			// box's SelectedValue.
			if (monthBox.SelectedValue is int month && yearBox.SelectedItem is int year)
			{
				return new System.DateTime(year, month, 1);
			}
			return null;
		}

		private void Period_Changed(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			UpdatePeriodInfo();
		}

		private void UpdatePeriodInfo()
		{
			// Selection events can fire during InitializeComponent, before this text block exists.
			if (txtPeriodInfo == null) return;

			System.DateTime? from = ReadMonth(cbFromMonth, cbFromYear);
			System.DateTime? to = ReadMonth(cbToMonth, cbToYear);

			if (from == null || to == null)
			{
				txtPeriodInfo.Text = "";
				return;
			}
			if (from > to)
			{
				txtPeriodInfo.SetResourceReference(System.Windows.Controls.TextBlock.ForegroundProperty, "AppErrorForeground");
				txtPeriodInfo.Text = "Der Startmonat liegt nach dem Endmonat.";
				return;
			}

			// The month count comes from the options' TotalMonths, the same figure the report uses
			// for its averages.
			int months = new AdvisorReportOptions { MonthFrom = from.Value, MonthTo = to.Value }.TotalMonths;
			txtPeriodInfo.SetResourceReference(System.Windows.Controls.TextBlock.ForegroundProperty, "AppHintForeground");
			txtPeriodInfo.Text = $"{from:MMMM yyyy} bis {to:MMMM yyyy} — {months} volle Monate. " +
				"Alle Durchschnittswerte werden durch diese Monatszahl geteilt, Monate ohne Buchung eingeschlossen.";
		}

		private void BtnCreate_Click(object sender, RoutedEventArgs e)
		{
			System.DateTime? from = ReadMonth(cbFromMonth, cbFromYear);
			System.DateTime? to = ReadMonth(cbToMonth, cbToYear);
			if (from == null || to == null)
			{
				MessageBox.Show("Bitte wählen Sie einen Zeitraum.", Title, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}
			if (from > to)
			{
				MessageBox.Show("Der Startmonat muss vor dem Endmonat liegen.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			// decimal.TryParse uses the current culture, so the decimal separator follows the
			// user's settings.
			if (!decimal.TryParse(tbLargeThreshold.Text, out var threshold) ||
				!decimal.TryParse(tbSonstigesPercent.Text, out var sonstigesPercent) ||
				!decimal.TryParse(tbSonstigesEuro.Text, out var sonstigesEuro))
			{
				MessageBox.Show("Bitte geben Sie gültige Zahlen für die Schwellenwerte ein.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			var dialog = new Microsoft.Win32.SaveFileDialog
			{
				Filter = "Excel-Datei (*.xlsx)|*.xlsx",
				Title = "Beratungsbericht speichern unter...",
				DefaultExt = ".xlsx",
				AddExtension = true,
				FileName = $"Beratungsbericht_{from:yyyy-MM}_{to:yyyy-MM}.xlsx"
			};

			if (!dialog.ShowDialog().GetValueOrDefault()) return;

			try
			{
				// A null set means all accounts; otherwise only the ticked ones are passed.
				HashSet<System.Guid> accountIds = chkAllAccounts.IsChecked.GetValueOrDefault()
					? null
					: _accountItems.Where(a => a.IsSelected).Select(a => a.AccountId).ToHashSet();
				// An empty selection stops here, after the save dialog has already been shown.
				if (accountIds != null && accountIds.Count == 0)
				{
					MessageBox.Show("Bitte wählen Sie mindestens ein Konto aus.", Title, MessageBoxButton.OK, MessageBoxImage.Information);
					return;
				}
				var options = new AdvisorReportOptions
				{
					MonthFrom = from.Value,
					MonthTo = to.Value,
					LargeTransactionThreshold = threshold,
					SonstigesPercent = sonstigesPercent,
					SonstigesMinEuro = sonstigesEuro,
					AccountIds = accountIds,
					ExcludeNonRecurring = chkExcludeNonRecurring.IsChecked.GetValueOrDefault(),
				};

				AdvisorReportData data = AdvisorReport.Build(options);
				AdvisorReportExporter.Export(data, dialog.FileName);

				// The file is opened only if the export actually created it.
				if (System.IO.File.Exists(dialog.FileName))
				{
					Process.Start(new ProcessStartInfo(dialog.FileName) { UseShellExecute = true });
				}
				DialogResult = true;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		private void ChkAllAccounts_Changed(object sender, RoutedEventArgs e)
		{
			// Guards against the event firing before the list box exists during initialization.
			if (lbAccounts == null) return;
			lbAccounts.Visibility = chkAllAccounts.IsChecked.GetValueOrDefault() ? Visibility.Collapsed : Visibility.Visible;
		}
	}
}
