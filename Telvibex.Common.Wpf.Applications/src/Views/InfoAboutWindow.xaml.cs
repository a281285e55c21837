/*
 * About window that, after its XAML content is built, merges the main window resource dictionary
 * into its own resources.
 */
using Telvibex.Common.App.UI;
using System.Windows;

namespace Telvibex.Common.Wpf.Applications.Views
{
    public partial class InfoAboutWindow : Window
    {
        #region Constructors

        public InfoAboutWindow()
        {
            InitializeComponent();

            // my own main resource dictionary playbook for the specific app
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
        }

        #endregion Constructors
    }
}
