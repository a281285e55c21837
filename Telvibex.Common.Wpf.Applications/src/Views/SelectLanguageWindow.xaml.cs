/*
 * Language selection dialog that merges the main window resources after loading its XAML and can
 * close itself with a given dialog result.
 */
using Telvibex.Common.App.UI;
using System.Windows;
using Telvibex.Common.Wpf.Interfaces;

namespace Telvibex.Common.Wpf.Applications.Views
{
    public partial class SelectLanguageWindow : Window, IWinHandling
    {
        #region Constructors

        public SelectLanguageWindow()
        {
            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Needs a window shown with ShowDialog, because WPF throws when DialogResult is set on a
        /// modeless window.
        /// </summary>
        public void Close(bool? dialogResult)
        {
            DialogResult = dialogResult;
            Close();
        }

        #endregion Public methods
    }
}
