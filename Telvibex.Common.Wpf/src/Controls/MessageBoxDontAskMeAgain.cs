/*
 * Shows a modal message box, built in code, with a wrapping message, a "don't ask again" check
 * box, and either Yes/No or OK buttons. Show builds the layout, InsertButtons wires each button to
 * a click handler, and ShowDialog blocks until a handler closes the window. The handler climbs
 * from the button up to the window and stores the chosen result and the check box state on it.
 * Show then reads both back. Closing the window any other way keeps the preset Cancel result and
 * no check box value.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Controls
{
	public class MessageBoxDontAskMeAgain : Window
	{
		public CheckBox CheckBox { get; set; }
		/// <summary>
		/// Stays null until a button handler copies CheckBox.IsChecked here, so closing through the
		/// title bar leaves it null.
		/// </summary>
		public bool? DontAskAgain { get; set; }
		public MessageBoxResult MessageResult { get; set; }

		/// <summary>
		/// The out value is true only when the box was checked and a button closed the window. An
		/// unchecked box, an indeterminate box or a title-bar close all give false.
		/// </summary>
		public static MessageBoxResult Show(string message, string title, MessageBoxButton messageBoxButton, string dontAskAgainText, out bool dontAskAgain)
		{
			dontAskAgain = false;
			// Application.Current must exist here, because the window is owned by its main window
			// and centred on it.
			var messageBoxEx = CreateWindow(title);

			// Three auto-height rows hold the message, the check box and the buttons, at row
			// indices 0, 1 and 2 below.
			var rootGrid = new Grid() { Margin= new Thickness(10.0) };
			rootGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

			var messageText = new TextBlock() { Text = message, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center };
			messageText.SetValue(Grid.RowProperty, 0);
			rootGrid.Children.Add(messageText);

			messageBoxEx.CheckBox = new CheckBox() { Content = new TextBlock() { Text = dontAskAgainText, TextWrapping = TextWrapping.Wrap }, Margin = new Thickness(5.0, 15.0, 5.0, 5.0) };
			messageBoxEx.CheckBox.SetValue(Grid.RowProperty, 1);
			rootGrid.Children.Add(messageBoxEx.CheckBox);

			var buttonsGrid = new Grid() { Margin = new Thickness(5.0, 10.0, 5.0, 10.0) };
			InsertButtons(buttonsGrid, messageBoxButton);
			buttonsGrid.SetValue(Grid.RowProperty, 2);
			rootGrid.Children.Add(buttonsGrid);

			messageBoxEx.Content = rootGrid;
			messageBoxEx.ShowDialog();

			// Example: box checked, then Yes clicked, gives DontAskAgain true and the out value
			// true. Closing with the title bar leaves it null, which gives false.
			dontAskAgain = messageBoxEx.DontAskAgain.HasValue && messageBoxEx.DontAskAgain.Value;

			return messageBoxEx.MessageResult;
		}

		private static MessageBoxDontAskMeAgain CreateWindow(string title)
		{
			return new MessageBoxDontAskMeAgain()
			{
				Owner = Application.Current.MainWindow,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				SizeToContent = SizeToContent.Height,
				WindowStyle = WindowStyle.ToolWindow,
				ResizeMode = ResizeMode.NoResize,
				Background = SystemColors.WindowBrush,
				Width = 450,
				Title = title,
				MessageResult = MessageBoxResult.Cancel
			};
		}

		/// <summary>
		/// YesNo gets two equal columns and OK gets one. Any other MessageBoxButton value adds no
		/// buttons, so the dialog closes only through the title bar and returns Cancel.
		/// </summary>
		private static void InsertButtons(Grid grid, MessageBoxButton messageBoxButton)
		{
			switch (messageBoxButton)
			{
				case MessageBoxButton.YesNo:
					{
						grid.ColumnDefinitions.Add(new ColumnDefinition());
						grid.ColumnDefinitions.Add(new ColumnDefinition());

						// IsDefault makes Enter trigger Yes (or OK in the other case).
						var yesButton = new Button() { Content = Telvibex.Common.Language.Properties.Resources.Ja, IsDefault = true, Width = 100, Height = 24 };
						yesButton.Click += Yes_Click;
						yesButton.SetValue(Grid.ColumnProperty, 0);
						grid.Children.Add(yesButton);

						var noButton = new Button() { Content = Telvibex.Common.Language.Properties.Resources.Nein, Width = 100, Height = 24 };
						noButton.Click += No_Click;
						noButton.SetValue(Grid.ColumnProperty, 1);
						grid.Children.Add(noButton);
					}
					break;
				case MessageBoxButton.OK:
					{
						grid.ColumnDefinitions.Add(new ColumnDefinition());
						
						var okButton = new Button() { Content = "OK", IsDefault = true, Width = 100, Height = 24 };
						okButton.Click += Ok_Click;
						okButton.SetValue(Grid.ColumnProperty, 0);
						grid.Children.Add(okButton);
					}
					break;
				default:
					break;
			}
		}

		private static void No_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Three Parent steps lead from the button to the buttons grid, then the root grid,
				// then the window, which matches the nesting built in Show. If that nesting
				// changes, the handler returns or lands in the empty catch, and the window stays
				// open.
				if (((FrameworkElement)((FrameworkElement)((FrameworkElement)sender).Parent).Parent).Parent is not MessageBoxDontAskMeAgain messageBoxEx)
					return;

				messageBoxEx.MessageResult = MessageBoxResult.No;
				messageBoxEx.DontAskAgain = messageBoxEx.CheckBox.IsChecked;
				messageBoxEx.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Works like No_Click, but stores OK as the result.
		/// </summary>
		private static void Ok_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (((FrameworkElement)((FrameworkElement)((FrameworkElement)sender).Parent).Parent).Parent is not MessageBoxDontAskMeAgain messageBoxEx)
					return;

				messageBoxEx.MessageResult = MessageBoxResult.OK;
				messageBoxEx.DontAskAgain = messageBoxEx.CheckBox.IsChecked;
				messageBoxEx.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Works like No_Click, but stores Yes as the result.
		/// </summary>
		private static void Yes_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (((FrameworkElement)((FrameworkElement)((FrameworkElement)sender).Parent).Parent).Parent is not MessageBoxDontAskMeAgain messageBoxEx)
					return;

				messageBoxEx.MessageResult = MessageBoxResult.Yes;
				messageBoxEx.DontAskAgain = messageBoxEx.CheckBox.IsChecked;
				messageBoxEx.Close();
			}
			catch
			{
			}
		}
	}
}
