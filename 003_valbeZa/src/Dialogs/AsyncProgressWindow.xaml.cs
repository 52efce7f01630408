/*
 * Runs an asynchronous job inside a modal dialog once the window has loaded, and hands back any
 * exception the job threw instead of rethrowing it. Every public entry point funnels into Show,
 * which builds the window, blocks in ShowDialog, disposes the cancellation source and returns
 * Error. OnLoaded awaits the work, stores a failure, then marks the window finished and closes it.
 * OnClosing refuses any earlier close and, for cancellable work, turns that close into a cancel
 * request. Progress strings from the work replace the message text and hide the hint.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Media;

namespace valbeZa.Dialogs
{
    public partial class AsyncProgressWindow : Window
    {
        readonly Func<CancellationToken, IProgress<string>, Task> _work;
        /// <summary>
        /// Shared by the work, through its token, and by RequestCancel; Show disposes it after
        /// ShowDialog returns.
        /// </summary>
        readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        /// <summary>
        /// Reports are posted back to the synchronization context captured when this is created in
        /// the constructor, so ShowStep can touch controls directly.
        /// </summary>
        readonly Progress<string> _step;
        /// <summary>
        /// Set only in OnLoaded's finally block; it gates both closing and late progress updates.
        /// </summary>
        bool _finished;

        AsyncProgressWindow(string message, string hint, bool cancellable,
            Func<CancellationToken, IProgress<string>, Task> work)
        {
            _work = work;
            InitializeComponent();
            _step = new Progress<string>(ShowStep);

            // Without the MahApps theme resources fall back to the Fluent theme brushes.
            if (TryFindResource("MahApps.Brushes.ThemeBackground") is null)
                SetResourceReference(BackgroundProperty, TryFindResource("SolidBackgroundFillColorBaseBrush") is null
                    ? SystemColors.WindowBrushKey : "SolidBackgroundFillColorBaseBrush");
            if (TryFindResource("MahApps.Brushes.Accent") is null
                && Content is System.Windows.Controls.Border border)
                border.SetResourceReference(System.Windows.Controls.Border.BorderBrushProperty,
                    TryFindResource("AccentFillColorDefaultBrush") is null
                        ? SystemColors.ActiveBorderBrushKey : "AccentFillColorDefaultBrush");

            MessageText.Text = message;
            if (hint != null)
            {
                HintText.Text = hint;
                HintText.Visibility = Visibility.Visible;
            }
            if (cancellable)
            {
                CancelButton.Visibility = Visibility.Visible;
                AutomationProperties.SetAutomationId(CancelButton, "ProgressCancel");
            }
            Loaded += OnLoaded;
            Closing += OnClosing;
        }

        public Exception Error { get; private set; }

        /// <summary>
        /// Being async void, it must not let exceptions escape, hence the catch-all; the finally
        /// block closes the window on success, failure or cancel, which unblocks ShowDialog in
        /// Show.
        /// </summary>
        async void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                await _work(_cancel.Token, _step);
            }
            catch (Exception ex)
            {
                // If the work honours the token by throwing, that exception is returned to the
                // caller like any other failure.
                Error = ex;
            }
            finally
            {
                // Must be set before Close, or OnClosing would cancel this close and the dialog
                // would stay open.
                _finished = true;
                Close();
            }
        }

        void OnClosing(object sender, CancelEventArgs e)
        {
            // The work has finished: let the dialog close.
            if (_finished)
                return;
            // Closing before the work has finished only requests a cancel.
            e.Cancel = true;
            // For non-cancellable work the close is simply refused until the work ends.
            if (CancelButton.Visibility == Visibility.Visible)
                RequestCancel();
        }

        void ShowStep(string message)
        {
            // Posted reports can arrive after the work has finished; they are ignored then.
            if (_finished)
                return;
            MessageText.Text = message;
            HintText.Visibility = Visibility.Collapsed;
        }

        void Cancel_Click(object sender, RoutedEventArgs e) => RequestCancel();

        void RequestCancel()
        {
            // Disabling the button stops repeat requests; cancellation is cooperative, so the
            // window stays open until the work returns.
            CancelButton.IsEnabled = false;
            _cancel.Cancel();
        }

        /// <summary>Runs non-cancellable work modally, returns its exception (or null).</summary>
        public static Exception Run(Window owner, string message, Func<Task> work)
            => Show(owner, message, null, false, (_, _) => work());

        /// <summary>Runs cancellable work modally, returns its exception (or null).</summary>
        public static Exception RunCancellable(Window owner, string message, string hint,
            Func<CancellationToken, Task> work)
            => Show(owner, message, hint, true, (cancel, _) => work(cancel));

        /// <summary>
        /// This overload also passes the work a reporter for step messages.
        /// </summary>
        public static Exception RunCancellable(Window owner, string message, string hint,
            Func<CancellationToken, IProgress<string>, Task> work)
            => Show(owner, message, hint, true, work);

        static Exception Show(Window owner, string message, string hint, bool cancellable,
            Func<CancellationToken, IProgress<string>, Task> work)
        {
            var window = new AsyncProgressWindow(message, hint, cancellable, work)
            {
                Owner = owner
            };
            if (owner == null)
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ShowDialog();
            // ShowDialog returns only after the window has closed, which OnClosing allows once the
            // work has finished.
            window._cancel.Dispose();
            return window.Error;
        }
    }
}
