/*
 * Window showing a help text in markdown; the text is fetched each time the window is shown, so a
 * text set later (Interactor.SetSpezielleSymboleHelpString) appears on the next showing.
 */
using System;
using System.Windows;

namespace Telvibex.ProducerProducts.Wpf.Views;

public partial class MarkdownHelpWindow : Window
{
    public MarkdownHelpWindow(Func<string> onGetHelpText)
    {
        InitializeComponent();
        IsVisibleChanged += (_, args) =>
        {
            if ((bool)args.NewValue)
            {
                HelpTextBox.Text = onGetHelpText?.Invoke();
            }
        };
    }
}
