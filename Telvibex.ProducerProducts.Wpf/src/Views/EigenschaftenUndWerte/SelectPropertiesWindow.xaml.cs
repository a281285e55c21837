/*
 * Dialog for the properties of the value search. OK closes it with DialogResult true, so
 * EigenschaftenUndWerteMainViewModel takes over the chosen properties.
 */
using System.Windows;

namespace Telvibex.ProducerProducts.Wpf.Views.EigenschaftenUndWerte;

public partial class SelectPropertiesWindow : Window
{
    public SelectPropertiesWindow()
    {
        InitializeComponent();
    }

    void OkButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }
}
