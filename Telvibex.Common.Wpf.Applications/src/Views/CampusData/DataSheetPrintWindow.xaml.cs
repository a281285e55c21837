using System.Windows;
using Telvibex.Common.App.UI;

namespace Telvibex.Common.Wpf.Applications.Views.CampusData
{
    /// <summary>
    /// Print preview of a product data sheet; its data context is the
    /// <see cref="ViewModels.CampusData.CampusDataSheetViewModel"/>, whose print command gets the
    /// sheet's flow document.
    /// </summary>
    public partial class DataSheetPrintWindow : Window
    {
        public DataSheetPrintWindow()
        {
            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
        }
    }
}
