/*
 * Window of the property-value distribution. On ChartHavetoUpdateEvent with a full reload (payload
 * null) it hands the dry and the conditioned points to their series and refreshes the product list;
 * the highlighted product follows its observable collection by itself.
 */
using System.Linq;
using System.Windows;
using Prism.Events;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf.PrismEvents;
using Telvibex.ProducerProducts.Wpf.ViewModels;

namespace Telvibex.ProducerProducts.Wpf.Views;

public partial class EigenschaftsWerteVerteilungWindow : Window
{
    public EigenschaftsWerteVerteilungWindow()
    {
        InitializeComponent();
        PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<ChartHavetoUpdateEvent>().Subscribe(OnChartHavetoUpdate);
    }

    void OnChartHavetoUpdate(ChartHavetoUpdatePayload payload)
    {
        if (payload?.OnlySelectedValue == true || DataContext is not EigenschaftsWerteVerteilungViewModel viewModel)
        {
            return;
        }

        // Both getters refill one shared list, so each result is copied before the other is read.
        DryDataSeries.ItemsSource = viewModel.ChartDryDataPoints?.ToList();
        CondDataSeries.ItemsSource = viewModel.ChartCondDataPoints?.ToList();
        ProductsListBox.Items.Refresh();
    }
}
