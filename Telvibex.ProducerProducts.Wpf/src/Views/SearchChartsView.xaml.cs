/*
 * Diagram search tab; selecting a diagram marks it as the only selected one.
 */
using System.Windows.Controls;
using Telvibex.ProducerProducts.Wpf.ItemViewModels;
using Telvibex.ProducerProducts.Wpf.ViewModels;

namespace Telvibex.ProducerProducts.Wpf.Views;

public partial class SearchChartsView : UserControl
{
    public SearchChartsView()
    {
        InitializeComponent();
    }

    void ImageItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (((ListBox)sender).SelectedItem is ItemImageViewModel item)
        {
            (DataContext as SearchChartsViewModel)?.MarkAsSelectThisItemOnly(item);
        }
    }
}
