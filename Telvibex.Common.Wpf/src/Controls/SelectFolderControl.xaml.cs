/*
 * Lets the user pick a folder with the Windows API Code Pack folder picker and exposes the chosen
 * path as the bindable Folder dependency property. The same property also sets the folder the
 * picker opens in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Some logic for the control
    /// </summary>
    public partial class SelectFolderControl : UserControl
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SelectFolderControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Folder Property
        /// </summary>
        public string Folder
        {
            get { return (string)GetValue(FolderProperty); }
            set { SetValue(FolderProperty, value); }
        }

        /// <summary>
        /// Folder Property
        /// </summary>
        public static readonly DependencyProperty FolderProperty =
            DependencyProperty.Register("Folder", typeof(string), typeof(SelectFolderControl), new PropertyMetadata(null));

        private void AblageVerzeichnis_OnClick(object sender, RoutedEventArgs e)
        {
            // Disposed when the block ends. It opens at Folder, and DefaultDirectory gives the
            // Personal folder as the fallback.
            using (var dialog = new CommonOpenFileDialog()
            {
                IsFolderPicker = true,
                Title = "Wähle einen Ordner aus",
                DefaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                InitialDirectory = Folder
            })
            {
                var result = dialog.ShowDialog();
                // Folder changes only when the user confirms; cancelling leaves it untouched.
                if (result == CommonFileDialogResult.Ok)
                {
                    Folder = dialog.FileName;
                }
            }
        }
    }
}
