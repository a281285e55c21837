/*
 * Dialog for the polymer families of the product filter. OK closes it with DialogResult true, so
 * HpMainViewModel takes over the checked families; ticking a family updates the count.
 */
using System.Windows;
using Telvibex.ProducerProducts.Wpf.ViewModels;

namespace Telvibex.ProducerProducts.Wpf.Views;

public partial class PolymerFamilyFilterWindow : Window
{
    public PolymerFamilyFilterWindow()
    {
        InitializeComponent();
    }

    void FamilyCheckBox_Click(object sender, RoutedEventArgs e)
    {
        (DataContext as PolymerFamilyFilterViewModel)?.UpdateSelectionInfo();
    }

    void OkButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }
}
