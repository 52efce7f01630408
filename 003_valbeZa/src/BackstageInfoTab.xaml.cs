using System.Windows;
using System.Windows.Controls;
using calraFen;

namespace valbeZa
{
    /// <summary>
    /// The information page of the backstage: the current account and what can be done with it. A click
    /// on one of its buttons is passed on as <see cref="ButtonClick"/>, the button (with its Tag) as the
    /// original source.
    /// </summary>
    public partial class BackstageInfoTab : Fluent.BackstageTabItem
    {
        /// <summary>
        /// Bubbles, so a handler above the tab receives clicks from any of its buttons.
        /// </summary>
        public static readonly RoutedEvent ButtonClickEvent = EventManager.RegisterRoutedEvent(
            nameof(ButtonClick), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BackstageInfoTab));

        public event RoutedEventHandler ButtonClick
        {
            add => AddHandler(ButtonClickEvent, value);
            remove => RemoveHandler(ButtonClickEvent, value);
        }

        public BackstageInfoTab()
        {
            InitializeComponent();
        }

        /// <summary>Offers the first steps while the data holds no accounts of the person's own yet.</summary>
        public void ShowFirstStart(bool show)
            => FirstStartButton.Visibility = show ? Visibility.Visible : Visibility.Collapsed;

        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
            // Refreshed each time the tab is selected. It is empty while there is no current
            // account.
            AccountText.Text = Global.CurrentAccount is { } account
                ? string.Format(Properties.Resources.CurrentAccount, account.Accountname)
                : "";
        }

        void Button_Click(object sender, RoutedEventArgs e)
        {
            // Handling the button's own Click stops it bubbling further. The new event's source is
            // the button, so handlers can read its Tag.
            e.Handled = true;
            RaiseEvent(new RoutedEventArgs(ButtonClickEvent, (Control)sender));
        }
    }
}
