using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using calraFen;
using calraFen.Storage;
using calraFen.Upgrade;
using valbeZa.Controls;
using valbeZa.Properties;
using valbeZa.Storage;

namespace valbeZa.Upgrade;

/// <summary>
/// Runs the step from version 6 to version 7: finds what there is to carry over, asks where there is
/// something to decide, makes a backup, carries the data over and reports the outcome.
///
/// On a fresh install it gathers the accounts from every folder that holds an instance's data into the
/// new data folder; a Windows store copy is kept as a backup.
/// </summary>
public partial class UpgradeAssistantWindow : Window
{
	/// <summary>
	/// Pages are shown in the order of _pages. When Run is present it is always last.
	/// </summary>
	private enum Page
	{
		Elevated, // the step was started with administrator rights, which would split the folders
		Blocked,  // the step cannot run here: there is no backup or no folder to write to
		Decide,   // only when there is anything to ask about
		Run,      // carrying the files over and, for a fresh install, writing the location
	}

	private readonly bool _firstStart;
	private readonly List<Page> _pages = new();
	/// <summary>
	/// Index into _pages of the page now shown.
	/// </summary>
	private int _page;

	/// <summary>What the caller should do once the window is closed.</summary>
	internal UpgradeOutcome Outcome { get; private set; }

	/// <summary>Whether the user chose to go on as administrator.</summary>
	internal bool ContinuedElevated { get; private set; }

	/// <summary>Whether the step is carrying the user's files over right now.</summary>
	private bool _running;

	/// <summary>Whether the outcome has been recorded for this run.</summary>
	private bool _reported;

	private UpgradeInventory _inventory;    // what is found, taken when the step starts
	private string _backupFolder;           // where the backup goes; null when none is usable
	/// <summary>
	/// Each backup folder that was tried, with the reason it was refused. These are listed on the
	/// blocked page.
	/// </summary>
	private IReadOnlyList<(string Tried, string Reason)> _backupRefused = [];
	private Version6Migration.Plan _plan;   // present only when this is an upgrade from version 6
	private AccountStatesChoice _choice;    // the user's answer about two states of one account
	private string _resultText = "";        // what finished, shown when there is something to say
	private bool _hasNotes;                 // whether the result page needs to be shown at all

	internal UpgradeAssistantWindow(bool firstStart)
	{
		_firstStart = firstStart;

		InitializeComponent();
		// Only the major version goes into the heading. It is empty when the entry assembly is
		// unknown.
		HeadingText.Text = string.Format(Properties.Resources.MigrationHeading, Assembly.GetEntryAssembly()?.GetName().Version?.Major.ToString() ?? "");

		AutomationProperties.SetAutomationId(NextButton, "AssistantNext");     // "Next" in English, "Weiter" in German; the id does not depend on it
		AutomationProperties.SetAutomationId(CancelButton, "AssistantCancel"); // "Cancel" in English, "Abbrechen" in German; likewise

		// Taken before any page is chosen, because NeedsDecision, Choice and Report read it.
		_inventory = TakeStock();

		// An elevated start shows only the elevated page. The other pages are added only if the
		// user goes on as administrator.
		if (Elevation.IsElevatedByUac)
		{
			_pages.Add(Page.Elevated);
		}
		else
		{
			AddPages();
		}

		// The window cannot be closed while the files are being carried over.
		Closing += (_, e) => e.Cancel = _running;

		// DialogResult is left null when the window is closed with its X button or task bar icon, so the
		// cancel is recorded here.
		Closed += (_, _) => Report("MigrationCancelled");

		// The first page is shown once the window has loaded.
		Loaded += (_, _) => Show(0);
	}

	/// <summary>
	/// Adds the pages this run needs: the blocked page when the step cannot run, otherwise the decision
	/// page where there is something to ask about, followed by the run.
	/// </summary>
	private void AddPages()
	{
		_backupFolder = StorageBootstrap.UsableBackupFolder(out _backupRefused);
		if (!_firstStart)
		{
			// A fresh install prepares no plan here. Its plan is prepared in RunFirstStart after
			// the merge, so _plan stays null and CanRun is not checked. Without a usable folder
			// the plan uses the default backup folder, and the page is blocked anyway.
			_plan = Version6Migration.Prepare(DateTime.Now, _backupFolder ?? StorageBootstrap.BackupFolder, new WindowsStorageProvider());
		}

		// No usable backup folder, or a data folder the step cannot run on
		if (_backupFolder is null || _plan?.CanRun == false)
		{
			_pages.Add(Page.Blocked);
			return;
		}

		// On an upgrade _plan is set above, and NeedsDecision depends on it.
		if (NeedsDecision)
		{
			_pages.Add(Page.Decide);
		}

		_pages.Add(Page.Run);
	}

	/// <summary>Whether there is something to ask about - two states of one person, or an account that is named but missing.</summary>
	private bool NeedsDecision => _firstStart ? _inventory.HasDataToConvert && (_inventory.NeedsChoice || _inventory.Missing.Count > 0) : _plan.AccountsMissing.Count > 0;

	/// <summary>Takes the inventory again and starts over from the first page, for when something stops the step from running.</summary>
	private void StartOver()
	{
		// The old choice is dropped, so Choice is rebuilt from the new inventory.
		_inventory = TakeStock();
		_choice = null;
		_pages.Clear();
		AddPages();
		Show(0);
	}

	/// <summary>What there is to carry over, taken for the kind of start this is.</summary>
	private UpgradeInventory TakeStock()
	{
		return _firstStart
			? UpgradeStart.TakeInventory(Global.DefaultDataFolderPath)
			: UpgradeInventory.Take(Global.ProjectFolderPath, []);
	}


	/// <summary>Shows the given page.</summary>
	private void Show(int index)
	{
		_page = index;
		// Every page builds on the same panel and buttons, so whatever an earlier page changed is
		// reset first.
		PagePanel.Children.Clear();
		StatusText.Text = "";
		PageScroller.ScrollToTop();
		NextButton.Visibility = Visibility.Visible;
		NextButton.IsEnabled = true;
		NextButton.Content = Properties.Resources.WizardNext;

		// The run page starts the work as soon as it is shown.
		switch (_pages[index])
		{
			case Page.Elevated: ShowElevated(); break;
			case Page.Blocked: ShowBlocked(); break;
			case Page.Decide: ShowDecide(); break;
			case Page.Run: RunUpgrade(); break;
		}
	}

	private void Next_Click(object sender, RoutedEventArgs e)
	{
		// On the run page Outcome is already set, and setting DialogResult closes the window.
		if (_pages[_page] == Page.Run)
		{
			DialogResult = true; // "Done" or "Continue"
		}
		else
		{
			Show(_page + 1);
		}
	}


	private void ShowElevated()
	{
		IntroText.Text = Properties.Resources.ElevatedTitle;
		Paragraph(Properties.Resources.ElevatedPageText);
		NextButton.Visibility = Visibility.Collapsed;

		var restart = ActionButton(Properties.Resources.ElevatedRestart, "RestartNormallyButton");
		restart.Click += (_, _) =>
		{
			// On success this process ends. Otherwise the warning is shown and the page stays.
			if (Elevation.RestartUnelevated())
			{
				Environment.Exit(0);
			}

			MessageBox.Show(this, Properties.Resources.ElevatedRestartFailed, Properties.Resources.ElevatedTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
		};

		PagePanel.Children.Add(restart);

		PagePanel.Children.Add(new TextBlock(Link(Properties.Resources.ElevatedContinue, "ContinueElevatedLink", () =>
		{
			// Said once more: carrying the files over as administrator puts them where their owner's
			// shortcuts no longer look. Asked only when the app was started as administrator, so an
			// ordinary start never sees it.
			if (MessageBox.Show(this, Properties.Resources.ElevatedContinueConfirm, Properties.Resources.ElevatedTitle,
				MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) != MessageBoxResult.Yes)
			{
				return;
			}

			// Tells the caller, then builds the pages as for an ordinary start.
			ContinuedElevated = true;
			_pages.Clear();
			AddPages();
			Show(0);
		}))
		{
			Margin = new Thickness(0, 16, 0, 0),
		});
	}

	private void ShowBlocked()
	{
		IntroText.Text = Properties.Resources.UpgradeBlockedIntro;
		NextButton.Visibility = Visibility.Collapsed;
		CancelButton.Content = Properties.Resources.UpgradeExit;

		// With no backup folder the refusals are listed. Otherwise the block came from the plan,
		// so _plan is set and its failing folders are listed.
		var lines = _backupFolder is null
			? _backupRefused.Select(r => "•  " + r.Tried + Environment.NewLine + "    " + r.Reason).ToArray()
			: _plan.Folders.Where(f => f.Failure is not null).Select(f => "•  " + f.Folder + Environment.NewLine + "    " + f.Failure.Message).ToArray();

		Section(_backupFolder is null ? Properties.Resources.UpgradeBlockedBackup : Properties.Resources.UpgradeBlockedDataFolder, lines);
		Paragraph(Properties.Resources.UpgradeBlockedHint);

		var retry = ActionButton(Properties.Resources.UpgradeTryAgain, "TryAgainButton");
		retry.Click += (_, _) => StartOver();
		PagePanel.Children.Add(retry);
	}

	private void ShowDecide()
	{
		IntroText.Text = Properties.Resources.UpgradeIntroDecide;
		NextButton.Content = Properties.Resources.MigrationStart;

		if (_firstStart && _inventory.NeedsChoice)
		{
			Section(Properties.Resources.UpgradeChooseHeading, Properties.Resources.UpgradeChooseText);
			PagePanel.Children.Add(Choice.Build());
		}

		// A fresh install lists the missing accounts from the inventory, and an upgrade lists
		// those from the plan.
		var missing = _firstStart ? _inventory.Missing : _plan.AccountsMissing;
		if (missing.Count > 0)
		{
			Section(Properties.Resources.MigrationAccountsMissing, [Properties.Resources.MigrationAccountsMissingText, .. missing.Select(p => "•  " + p)]);
			var search = ActionButton(Properties.Resources.UpgradeSearchAgain, "SearchAgainButton");
			search.Click += (_, _) => StartOver();
			PagePanel.Children.Add(search);
		}

		// This page is reached only with a usable backup folder, so _backupFolder is not null
		// here.
		Section(Properties.Resources.UpgradeSummaryBackupHeading, string.Format(Properties.Resources.UpgradeSummaryBackup, _backupFolder));
	}

	/// <summary>Names a store copy as containing the user's own data rather than the app's prototype.</summary>
	private static string Label(string folder) => IsStoreCopy(folder)
		? string.Format(Properties.Resources.CheckPrivateCopyLabel, folder)
		: folder;

	/// <summary>Whether the folder is the Windows store copy's data folder.</summary>
	private static bool IsStoreCopy(string folder)
	{
		// StoreCopy.Folder is searched only once per process, so later calls are cheap.
		var storeFolder = StoreCopy.Folder;
		return storeFolder is not null && Global.IsSameFolder(folder, storeFolder);
	}

	/// <summary>Built once, so the pages and the result report share one answer.</summary>
	private AccountStatesChoice Choice => _choice ??= new AccountStatesChoice(_inventory.Data, _inventory.Target, Label);


	private void RunUpgrade()
	{
		IntroText.Text = Properties.Resources.UpgradeIntroRun;
		// Buttons are disabled and _running is set before the work starts, so the window can be
		// neither clicked through nor closed during it.
		NextButton.IsEnabled = false;
		CancelButton.IsEnabled = false;
		NextButton.Content = Properties.Resources.MigrationContinue;
		_running = true;

		// An empty call at background priority lets pending rendering run first. That way the run
		// page appears before the synchronous work blocks the thread.
		Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Background);

		try
		{
			if (_firstStart)
			{
				Outcome = RunFirstStart();
			}
			else
			{
				// On an upgrade, flushing pending uploads is the transfer step handed to the
				// migration.
				Convert(() => StorageBootstrap.FlushPendingUploads(this));
				Outcome = UpgradeOutcome.Restart;
			}
		}
		catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or System.Xml.XmlException or InvalidDataException or FormatException or InvalidOperationException)
		{
			if (_plan is not null)
			{
				// The protocol records the exception. A fresh install that failed before its plan
				// was prepared has nothing to log here.
				LogProtocol(Version6Migration.Protocol(_plan, null, exception));
			}

			// Reported before the window closes, so the Closed handler does not also send a
			// cancel.
			Report("MigrationFailed", failure: exception);
			// Must be false before DialogResult is set, or the Closing handler cancels the close.
			_running = false;

			// Names the plan's backup path where there is a plan, and the backup folder otherwise.
			MessageBox.Show(this, string.Format(Properties.Resources.MigrationFailed, _plan?.BackupPath ?? _backupFolder, exception.Message), Properties.Resources.MigrationTitle, MessageBoxButton.OK, MessageBoxImage.Error);
			Outcome = UpgradeOutcome.Exit;
			DialogResult = false;
			return;
		}

		_running = false;

		// Outcome is already set. With nothing to explain, the window closes at once instead of
		// showing a result page.
		if (!_hasNotes)
		{
			DialogResult = true; // the files are carried over and there is nothing to explain
			return;
		}

		// The result page replaces the run page, and Next now closes the window with the outcome.
		NextButton.IsEnabled = true;
		StatusText.Text = "";
		IntroText.Text = "";
		PagePanel.Children.Clear();

		var heading = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 8, 0, 4) };
		heading.Children.Add(new TextBlock { Text = "✓", FontSize = 28, Foreground = Brushes.SeaGreen, Margin = new Thickness(0, 0, 12, 0), VerticalAlignment = VerticalAlignment.Center });
		heading.Children.Add(new TextBlock { Text = Properties.Resources.MigrationDone, FontSize = 20, FontWeight = FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center });
		PagePanel.Children.Add(heading);

		Paragraph(_resultText.Trim());
	}


	/// <summary>
	/// The start for a fresh install: the target folder is created, the chosen accounts are brought
	/// together and converted where there is data to convert, and only then the location is recorded.
	/// A Windows store copy among the folders is kept as a backup.
	/// </summary>
	private UpgradeOutcome RunFirstStart()
	{
		var target = _inventory.Target;
		// Created even when there is nothing to convert, because the location recorded below
		// points at it.
		Directory.CreateDirectory(target);

		var converted = false;

		// Without data to convert nothing is merged, and the outcome is Continue rather than
		// Restart.
		if (_inventory.HasDataToConvert)
		{
			ShowStep(Properties.Resources.UpgradeStepMerge);

			// The user's choices decide what unites and what stays apart; the rest goes to the offered default.
			_inventory.Apply(Choice.Sources, _inventory.ProposedSharedSource, DateTime.Today, Choice.KeepBoth);

			StorageBootstrap.PointAtLocalFolder(target); // the setting store before anything reads the database
			// Prepared only now, after the merge and once the setting store points at the target.
			_plan = Version6Migration.Prepare(DateTime.Now, _backupFolder, new WindowsStorageProvider());

			// A fresh install has nothing to upload, so the transfer step simply succeeds.
			Convert(() => true);
			converted = true;
		}

		// Recorded only after a successful conversion, so a failure above leaves no location
		// behind.
		StorageBootstrap.RecordLocation(StorageBootstrap.LocalLocation(target));

		// Kept as a backup rather than deleted
		if (_inventory.Folders.Any(IsStoreCopy))
		{
			// KeepIn logs its own copy failures, so they do not stop the start.
			StoreCopy.KeepIn(_backupFolder);
		}

		return converted ? UpgradeOutcome.Restart : UpgradeOutcome.Continue;
	}

	/// <summary>
	/// Carries the user's files over, records the protocol and the outcome, and collects what is to be
	/// shown afterwards: warnings, accounts taken over closed, and where the backup is kept.
	/// </summary>
	private void Convert(Func<bool> transfer)
	{
		var plan = _plan;
		// MigrationShown may be sent more than once and does not count as the outcome.
		Report("MigrationShown");

		var result = Version6Migration.Run(plan, MigrationStep, StorageBootstrap.KeepDeviceValues, transfer, DateTime.Now);
		// Marks the outcome as reported, so closing the window later is not counted as a cancel.
		Report("MigrationSucceeded", result.Warnings.Count);
		LogProtocol(Protocol(plan, result));

		_hasNotes |= result.Warnings.Count > 0 || result.TakenOverClosed.Count > 0;
		// Example: two warnings and no accounts taken over closed give the warnings heading, the
		// two warnings, a blank line, then the backup line.
		_resultText = (result.Warnings.Count == 0 ? "" : Properties.Resources.MigrationDoneWithWarnings + Environment.NewLine + string.Join(Environment.NewLine, result.Warnings) + Environment.NewLine + Environment.NewLine)
			+ (result.TakenOverClosed.Count == 0 ? "" : string.Format(Properties.Resources.MigrationAccountNotOpened, string.Join(Environment.NewLine, result.TakenOverClosed.Select(Path.GetFileNameWithoutExtension))) + Environment.NewLine + Environment.NewLine)
			+ string.Format(Properties.Resources.MigrationBackupKept, plan.BackupPath);
	}

	private string Protocol(Version6Migration.Plan plan, Version6Migration.Result result)
	{
		var text = Version6Migration.Protocol(plan, result, null);
		// On an upgrade, or when no folder was gathered, the protocol is returned unchanged.
		if (!_firstStart || _inventory.Folders.Count == 0)
		{
			return text;
		}

		// What the first start united and where each account came from.
		var sources = _inventory.Data.Accounts.Select(a => "  Brought together: " + a.FileName + " from " + Choice.SourceOf(a) + (Choice.KeepBoth.Contains(a.Key) ? " (all states kept)" : ""))
			.Concat(_inventory.Outside.Select(p => "  Brought together: " + p + " (listed outside)"));
		return text + Environment.NewLine + string.Join(Environment.NewLine, sources);
	}

	private void MigrationStep(Version6Migration.Step step) => ShowStep(step switch
	{
		Version6Migration.Step.Backup => Properties.Resources.MigrationStepBackup,
		Version6Migration.Step.Load => Properties.Resources.MigrationStepLoad,
		Version6Migration.Step.Accounts => Properties.Resources.MigrationStepAccounts,
		Version6Migration.Step.Settings => Properties.Resources.MigrationStepSettings,
		_ => Properties.Resources.MigrationStepCleanUp,
	});

	/// <summary>Shows what this run is working on, and lets the window repaint so the change is actually seen.</summary>
	private void ShowStep(string text)
	{
		StatusText.Text = text;
		Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Background);
	}

	/// <summary>Records what happened on the client, where the user can pick it up to send with. Nothing is sent away from here, and a failure to record is not one to stop the work.</summary>
	private static void LogProtocol(string protocol)
	{
		try
		{
			Global.LogToFile(protocol);
		}
		catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
		{
		}
	}


	/// <summary>
	/// Tells the analytics endpoint what came of this run. Every outcome but MigrationShown is told only
	/// once, so closing the window after a run is not counted as a cancel as well.
	/// </summary>
	/// <param name="outcome">The type declared on the statistics target.</param>
	/// <param name="warnings">How many warnings the run gave.</param>
	/// <param name="failure">When the run failed, which failure - the type only, never the path or the message.</param>
	private void Report(string outcome, int? warnings = null, Exception failure = null)
	{
		// True for every real outcome, and also passed to LogMigration.
		var cancel = outcome != "MigrationShown";
		if (cancel && _reported)
		{
			return;
		}

		// Marked even when there is no plan, so nothing more is sent for such a run.
		_reported |= cancel;

		var plan = _plan;
		// Without a plan nothing is sent. This covers an elevated start and a fresh install before
		// its conversion.
		if (plan is null)
		{
			return;
		}

		var fields = new Dictionary<string, string>
		{
			["AccountsInFolder"] = plan.Accounts.Count(account => account.Source == Version6Migration.AccountSource.DataFolder).ToString(),
			["AccountsOutside"] = plan.Accounts.Count(account => account.Source == Version6Migration.AccountSource.Outside).ToString(),
			["AccountsNotOpen"] = plan.Accounts.Count(account => account.Source == Version6Migration.AccountSource.NotOpen).ToString(),
			["AccountsMissing"] = plan.AccountsMissing.Count.ToString(),
			["CanRun"] = plan.CanRun.ToString(),

			// How many folders were gathered, whether the Windows store copy came with them, how many
			// states the user asked to keep as separate accounts, and whether the screen with those
			// choices was shown.
			["FoldersBroughtTogether"] = _inventory.Folders.Count.ToString(),
			["StoreCopyIncluded"] = _inventory.Folders.Any(IsStoreCopy).ToString(),
			["StatesKeptBoth"] = Choice.KeepBoth.Count.ToString(),
			["Asked"] = _pages.Contains(Page.Decide).ToString(),
		};

		if (warnings is not null)
		{
			fields["RenameWarnings"] = warnings.Value.ToString();
		}

		if (failure is not null)
		{
			fields["Error"] = failure.GetType().Name;
		}

		// The device setting decides the diagnostic flag, then the plan's, and true is used when
		// neither has one.
		AnalyticsHelper.Current.LogMigration(outcome, fields, StorageBootstrap.Device.Diagnostic ?? plan.Diagnostic ?? true, cancel);
	}

	/// <summary>Adds another passage below the current page's centre panel.</summary>
	private void Paragraph(string text) => PagePanel.Children.Add(new TextBlock
	{
		Text = text,
		TextWrapping = TextWrapping.Wrap,
		Margin = new Thickness(0, 12, 0, 0),
	});

	/// <summary>Adds a heading and, below it, one passage per line.</summary>
	private void Section(string heading, params string[] lines)
	{
		PagePanel.Children.Add(new TextBlock
		{
			Text = heading,
			FontWeight = FontWeights.SemiBold,
			FontSize = 15,
			Margin = new Thickness(0, 16, 0, 6),
		});

		foreach (var line in lines)
		{
			PagePanel.Children.Add(new TextBlock { Text = line, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12, 0, 0, 2) });
		}
	}

	/// <summary>A button inside the page, left-aligned so it does not stretch the full width.</summary>
	private static Button ActionButton(string label, string id)
	{
		var button = new Button
		{
			Content = label,
			Padding = new Thickness(10, 4, 10, 4),
			Margin = new Thickness(0, 8, 8, 0),
			HorizontalAlignment = HorizontalAlignment.Left,
		};
		// A fixed id lets UI automation find the button whatever the display language.
		AutomationProperties.SetAutomationId(button, id);
		return button;
	}

	/// <summary>
	/// A hyperlink with a UI automation id: underlined and in the link colour, it reads as secondary to
	/// the footer buttons.
	/// </summary>
	private static Hyperlink Link(string label, string id, Action click)
	{
		var link = new Hyperlink(new Run(label));
		// A fixed id lets UI automation find the link whatever the display language.
		AutomationProperties.SetAutomationId(link, id);
		link.Click += (_, _) => click();
		return link;
	}
}
