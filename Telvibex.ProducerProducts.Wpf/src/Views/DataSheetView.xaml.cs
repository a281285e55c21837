/*
 * Hosts the data-sheet view model of Telvibex.Common.Wpf.Applications (which takes the licence result for printing): the
 * ProductDataSheet bound to this view is handed on to it.
 */
using System.Windows;
using System.Windows.Controls;
using Telvibex.Common.Wpf.Applications.ViewModels.CampusData;
using Telvibex.Datamodel.Campus;

namespace Telvibex.ProducerProducts.Wpf.Views;

public partial class DataSheetView : UserControl
{
    public static readonly DependencyProperty ProductDataSheetProperty = DependencyProperty.Register(
        nameof(ProductDataSheet), typeof(ProductDataSheet), typeof(DataSheetView),
        new PropertyMetadata(null, (d, e) => ((DataSheetView)d)._viewModel.ProductDataSheet = (ProductDataSheet)e.NewValue));

    readonly CampusDataSheetViewModel _viewModel = new();

    public DataSheetView()
    {
        InitializeComponent();
        Root.DataContext = _viewModel;
    }

    public ProductDataSheet ProductDataSheet
    {
        get => (ProductDataSheet)GetValue(ProductDataSheetProperty);
        set => SetValue(ProductDataSheetProperty, value);
    }
}
