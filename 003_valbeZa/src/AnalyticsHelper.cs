using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using calraFen;
using calraFen.Analytics;
using GoogleAnalyticsTracker.Core.Interface;
using GoogleAnalyticsTracker.Core.TrackerParameters;

namespace valbeZa;

/// <summary>
/// The usage statistics of the program: screens, events, errors, storage outcomes and counts of the user's
/// data. They are recorded only in a session, and a session runs only while the user agrees
/// (<see cref="calraFenSettings.Diagnostic"/>). Each record becomes one hit with its parameters, which
/// <see cref="Send"/> passes on. The analytics service is not part of the program (GoogleAnalyticsTracker
/// is a stand-in here): a hit goes to the trace output only.
/// </summary>
public sealed class AnalyticsHelper
{
    /// <summary>
    /// Static, so it survives a new session after a change of consent. While empty, hits carry no
    /// StorageLocation.
    /// </summary>
    static string storageLocation = "";

    /// <summary>
    /// Null means no consent or no session started. Every Log method then sends nothing, except
    /// LogMigration, which checks its own consent.
    /// </summary>
    readonly IAnalyticsSession? session;

    AnalyticsHelper(IAnalyticsSession? session)
    {
        this.session = session;
    }

    /// <summary>The current session; before <see cref="StartSession"/> and without consent it records nothing.</summary>
    public static AnalyticsHelper Current { get; private set; } = new(null);

    /// <summary>Starts the session of this run with the client id of the settings, if the user agrees.</summary>
    public static void StartSession()
    {
        // Without consent the session is null, not merely idle.
        if (!Global.Settings.Diagnostic)
        {
            Current = new(null);
            return;
        }
        var clientId = Global.Settings.RandomID;
        Global.Settings.RandomID = clientId; // the id the settings made up is kept for the next runs
        Current = new(new bralevoAnalyticsSession(clientId.ToString()));
    }

    /// <summary>The user changed the consent in the options: a session starts or ends with it.</summary>
    public static void ConsentChanged(bool wasEnabled)
    {
        // An unchanged consent keeps the running session and its client id.
        if (wasEnabled == Global.Settings.Diagnostic)
            return;
        if (Global.Settings.Diagnostic)
            StartSession();
        else
            Current = new(null);
    }

    /// <summary>The kind of storage location the data is in; every hit carries it.</summary>
    public static void SetStorageLocation(string location)
    {
        storageLocation = location;
    }

    public void LogEvent(string category, string action, string? label = null, IReadOnlyDictionary<string, string>? tags = null)
    {
        if (session == null)
            return;
        var hit = Hit("event", tags);
        hit["ec"] = category;
        hit["ea"] = action;
        if (!string.IsNullOrEmpty(label))
            hit["el"] = label;
        Send(hit);
    }

    public void LogScreen(string screen)
    {
        if (session == null)
            return;
        var hit = Hit("screenview", null);
        hit["cd"] = screen;
        Send(hit);
    }

    /// <summary>An error, without the paths and file names its text may name.</summary>
    public void LogException(Exception exception)
    {
        if (session == null)
            return;
        var hit = Hit("exception", null);
        // Only the type name and the masked message are sent, never the stack.
        hit["exd"] = exception.GetType().Name + ": " + DiagnosticText.Mask(exception.Message);
        // An exf of "0" marks the error as not fatal.
        hit["exf"] = "0";
        Send(hit);
    }

    /// <summary>How a step of the storage (opening, upload, change of location ...) ended.</summary>
    public void LogStorage(string area, string outcome, IReadOnlyDictionary<string, string>? tags = null, Exception? error = null)
    {
        if (session == null)
            return;
        // A copy, so the caller's tags are not changed by the added error fields.
        var all = tags == null ? new Dictionary<string, string>() : new Dictionary<string, string>(tags);
        if (error != null)
        {
            all["Error"] = error.GetType().Name;
            all["ErrorText"] = DiagnosticText.Mask(error.Message);
        }
        LogEvent("Storage", area, outcome, all);
    }

    public void LogEntriesCreated(object? sender, EntriesCreatedEventArgs e)
    {
        // Keys are the counts' ToString. "Total" is set afterwards, so it wins over a count of
        // that name.
        var tags = e.Counts.ToDictionary(count => count.Key.ToString(), count => Text(count.Value));
        tags["Total"] = Text(e.Total);
        LogEvent("Entries", "Created", e.Source.ToString(), tags);
    }

    public void LogEntriesCategorized(CategoryWay way, int count)
        => LogEvent("Entries", "Categorized", way.ToString(), new Dictionary<string, string> { ["Count"] = Text(count) });

    public void LogEntriesVerified(int count)
        => LogEvent("Entries", "Verified", null, new Dictionary<string, string> { ["Count"] = Text(count) });

    /// <summary>The first screen of the run, with the counts of the user's data as its beacon values.</summary>
    public void LogInitialScreen(string screen, int accounts, int entries, int objects, int rules, int orders,
        int categories, int budgets, int transfers, int splits, int favorites)
    {
        if (session == null)
            return;
        var tracking = new bralevoScreenviewTracking
        {
            NumberofAccounts = accounts,
            NumberOfEntries = entries,
            CustomObjects = objects,
            CustomRules = rules,
            CustomOrders = orders,
            CustomCategories = categories,
            CustomBudgets = budgets,
            CustomTransfers = transfers,
            CustomSplits = splits,
            CustomFavorites = favorites,
        };
        var hit = Hit("screenview", null);
        hit["cd"] = screen;
        foreach (var property in tracking.GetType().GetProperties())
        {
            // Only properties with a BeaconAttribute become parameters, under the attribute's
            // name, in invariant culture, with a null value sent as empty.
            if (property.GetCustomAttribute<BeaconAttribute>() is { } beacon)
                hit[beacon.Name] = Convert.ToString(property.GetValue(tracking), CultureInfo.InvariantCulture) ?? "";
        }
        Send(hit);
    }

    public void LogDataSnapshot(UsageSnapshot snapshot)
    {
        var tags = new Dictionary<string, string>
        {
            ["Accounts"] = Text(snapshot.Accounts),
            ["Entries"] = Text(snapshot.Entries),
            ["Orders"] = Text(snapshot.Orders),
        };
        if (snapshot.UncategorizedPercent is { } uncategorized)
            tags["UncategorizedPercent"] = uncategorized.ToString(CultureInfo.InvariantCulture);
        if (snapshot.DaysSinceNewestEntry is { } days)
            tags["DaysSinceNewestEntry"] = Text(days);
        LogEvent("Data", "Snapshot", null, tags);
    }

    /// <summary>
    /// A step of the migration of an earlier version's data. It runs before the settings are read, so the
    /// caller says whether the user agrees; <paramref name="final"/> marks the outcome that ends it.
    /// </summary>
    public void LogMigration(string outcome, IReadOnlyDictionary<string, string> fields, bool consent, bool final)
    {
        // Sends even before StartSession when consent is given. The cid is then empty.
        if (!consent)
            return;
        var hit = Hit("event", fields);
        hit["ec"] = "Migration";
        hit["ea"] = outcome;
        hit["Final"] = final.ToString();
        Send(hit);
    }

    Dictionary<string, string> Hit(string type, IReadOnlyDictionary<string, string>? tags)
    {
        var hit = tags == null ? new Dictionary<string, string>() : new Dictionary<string, string>(tags);
        // The fixed keys are set after the tags are copied, so they override tags of the same
        // name.
        hit["t"] = type;
        hit["cid"] = session?.GenerateSessionId() ?? "";
        hit[Platform.TagName] = Platform.Windows;
        if (storageLocation.Length > 0)
            hit["StorageLocation"] = storageLocation;
        return hit;
    }

    static void Send(Dictionary<string, string> hit)
    {
        // Values are URI-escaped, keys are not.
        Trace.WriteLine("[Analytics] " + string.Join("&", hit.Select(parameter => parameter.Key + "=" + Uri.EscapeDataString(parameter.Value))));
    }

    /// <summary>
    /// Invariant culture, so counts never carry group separators.
    /// </summary>
    static string Text(int value) => value.ToString(CultureInfo.InvariantCulture);
}
