/*
 * Dialog that asks for a target file and options, then runs HTMLExport.ExportCurrentView on the
 * list passed in. It closes with DialogResult true on success and keeps the window open with a
 * warning box on failure.
 */
using valbeZa.Properties;
using Microsoft.Win32;
using SuperlistView;
using System;
using System.Windows;
using System.Diagnostics;
using System.IO;

namespace valbeZa.Export
{
    /// <summary>
    /// Interaktionslogik für PrintOptionsWindow.xaml
    /// </summary>
    public partial class PrintOptionsWindow : Window
    {
        private readonly ListControl list;

        public PrintOptionsWindow(ListControl list)
        {
            InitializeComponent();
            this.list = list ?? throw new ArgumentNullException(nameof(list));
            // Hidden when list grouping is off in the settings.
            cbGroups.Visibility = calraFen.Global.Settings.ListGrouping
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        void BtnExport_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                Filter = Properties.Resources.PrintOptionsSaveDialogFilter,
                Title = Properties.Resources.PrintOptionsSaveDialogTitle,
                DefaultExt = ".html",
                AddExtension = true,
            };

            if (!string.IsNullOrWhiteSpace(calraFen.Global.Settings.DefaultExportPath))
            {
                // Prefills the dialog with the last export path, changed to .html.
                dialog.FileName = Path.ChangeExtension(calraFen.Global.Settings.DefaultExportPath, ".html");
            }

            if (dialog.ShowDialog() == true)
            {
                try
                {
                    Export.HTMLExport export = new Export.HTMLExport(dialog.FileName);
                    // A checked but hidden grouping box is ignored.
                    export.ExportCurrentView(list,
                        cbGroups.IsChecked == true && cbGroups.Visibility == Visibility.Visible,
                        cbSelectionOnly.IsChecked == true);
                    // Stored only after the export succeeded, since an exception skips this line.
                    calraFen.Global.Settings.DefaultExportPath = dialog.FileName;

                    if (File.Exists(dialog.FileName))
                    {
                        if (cbOpen.IsChecked == true)
                        {
                            // UseShellExecute opens the file in the system's default handler for
                            // .html.
                            Process.Start(new ProcessStartInfo(dialog.FileName) { UseShellExecute = true });
                        }
                    }
                    DialogResult = true;
                    Close();
                }
                catch (Exception ex)
                {
                    // The exception message is shown and the window stays open for another try.
                    MessageBox.Show(ex.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
