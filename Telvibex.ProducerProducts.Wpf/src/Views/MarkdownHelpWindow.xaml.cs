/*
 * Window showing a help text in markdown, fetched through the function given to the constructor.
 */
using System;
using System.Windows;

namespace Telvibex.ProducerProducts.Wpf.Views;

public partial class MarkdownHelpWindow : Window
{
    public MarkdownHelpWindow(Func<string> onGetHelpText)
    {
        InitializeComponent();
        HelpTextBox.Text = onGetHelpText?.Invoke();
    }
}
