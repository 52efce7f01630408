using System;
using System.Diagnostics;

namespace valbeZa;

/// <summary>
/// Measures how long the steps of the window take and writes the times to the trace output. An action is
/// what the user started (e.g. switching the account); the sections are its steps, named with leading
/// spaces for their depth, and each line carries the time since the action began.
/// </summary>
internal static class PerfTrace
{
    /// <summary>
    /// All actions share one stopwatch, so one action is timed at a time. BeginAction restarts it.
    /// </summary>
    static readonly Stopwatch action = new();
    static string actionName = "";

    /// <summary>Starts timing a user action; disposing it writes the action's total time.</summary>
    public static IDisposable BeginAction(string name)
    {
        actionName = name;
        action.Restart();
        Trace.WriteLine($"[Perf] {name} ...");
        return new Ending(() =>
        {
            action.Stop();
            Trace.WriteLine($"[Perf] {name}: {action.ElapsedMilliseconds} ms");
        });
    }

    /// <summary>Times a step; disposing it writes the step's time.</summary>
    public static IDisposable Section(string name)
    {
        var section = Stopwatch.StartNew();
        return new Ending(() =>
        {
            section.Stop();
            // A section that ends while no action is running omits the action suffix.
            var within = action.IsRunning ? $" ({actionName} +{action.ElapsedMilliseconds} ms)" : "";
            Trace.WriteLine($"[Perf] {name}: {section.ElapsedMilliseconds} ms{within}");
        });
    }

    sealed class Ending(Action onEnd) : IDisposable
    {
        Action? end = onEnd;

        public void Dispose()
        {
            // Dispose runs the ending once; later calls write nothing.
            end?.Invoke();
            end = null;
        }
    }
}
