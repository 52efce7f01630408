/*
 * Lets the user pick a folder and returns it through SelectedPath, which reads the text box
 * directly. The static _lastPath keeps the last confirmed choice for the whole process and is
 * restored when the window renders, if it still exists on disk. OK with empty text does nothing;
 * otherwise it remembers the path and closes with true.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// Modal window to pick the folder of an older program version. The chosen path
    /// is remembered for the next time the window opens.
    /// </summary>
    public partial class FindOldVersionWindow : Window
    {
        static string _lastPath;

        public string SelectedPath => tbPath.Text;

        public FindOldVersionWindow()
        {
            InitializeComponent();
        }

        void Window_ContentRendered(object sender, EventArgs e)
        {
            // Either an existing file or an existing folder counts.
            if (!string.IsNullOrEmpty(_lastPath) && (File.Exists(_lastPath) || Directory.Exists(_lastPath)))
                tbPath.Text = _lastPath;
        }

        void BtnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Browsing starts in the typed folder if it exists, otherwise in the process's current
            // directory.
            var dialog = new OpenFolderDialog
            {
                InitialDirectory = Directory.Exists(tbPath.Text) ? tbPath.Text : Directory.GetCurrentDirectory()
            };
            if (dialog.ShowDialog().GetValueOrDefault())
                tbPath.Text = dialog.FolderName;
        }

        void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(SelectedPath))
                return;
            _lastPath = SelectedPath;
            DialogResult = true;
        }

        void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
