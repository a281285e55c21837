/*
 * Login dialog that merges the main window resources once its XAML is loaded and closes itself
 * through Close with a dialog result.
 */
using Telvibex.Common.App.UI;
using System.Windows;
using Telvibex.Common.Wpf.Interfaces;

namespace Telvibex.Common.Wpf.Applications.Views
{
    public partial class LoginWindow : Window, IWinHandling
    {
        #region Constructors

        public LoginWindow()
        {
            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// DialogResult is set before Close so that the ShowDialog caller receives it.
        /// </summary>
        public void Close(bool? dialogResult)
        {
            DialogResult = dialogResult;
            Close();
        }

        #endregion Public methods
    }
}
