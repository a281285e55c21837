/*
 * License key dialog that merges the main window resources after loading its XAML and can close
 * itself with a dialog result.
 */
using Telvibex.Common.App.UI;
using System.Windows;
using Telvibex.Common.Wpf.Interfaces;

namespace Telvibex.Common.Wpf.Applications.Views
{
    public partial class LicenseKeyInputWindow : Window, IWinHandling
    {
        #region Constructors

        public LicenseKeyInputWindow()
        {
            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Only valid for a window opened with ShowDialog, because WPF throws when DialogResult is
        /// set otherwise.
        /// </summary>
        public void Close(bool? dialogResult)
        {
            DialogResult = dialogResult;
            Close();
        }
#endregion
    }
}
