/*
 * Code-behind for a log viewer control that sets a LogContentViewModel as DataContext before
 * InitializeComponent, so bindings made while the XAML loads resolve against it. Its public
 * properties only forward to that view model, so the host can set auto-refresh, the interval, the
 * trace source, the filter mode and the log owner. Arrow, page and Home/End keys scroll the rich
 * text box, and the font buttons step the trace font size. Unloading disposes the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telvibex.Interfaces;

namespace Telvibex.Common.Wpf
{
  public partial class LogContentView : UserControl
  {
    public static DependencyProperty LogContentInterfaceImplProperty = DependencyProperty.Register("LogContentInterfaceImpl", typeof(ILogContent),
      typeof(LogContentView), new UIPropertyMetadata(null, LogContentOwnerChanged));
    private readonly LogContentViewModel _viewModel = new LogContentViewModel();

    public LogContentView()
    {
      DataContext = _viewModel;
      InitializeComponent();
    }

    public bool AutoRefresh
    {
      get => _viewModel.AutoRefresh;
      set => _viewModel.AutoRefresh = value;
    }

    public bool LocalTraces
    {
      set => _viewModel.UseLocalTraces = value;
    }

    /// <summary>
    /// A XAML binding or style writes through SetValue and skips this setter.
    /// LogContentOwnerChanged then calls this setter, whose SetValue with the same value raises no
    /// further change, so the view model receives the owner either way.
    /// </summary>
    public ILogContent LogContentInterfaceImpl
    {
      get => (ILogContent)GetValue(LogContentInterfaceImplProperty);
      set
      {
        SetValue(LogContentInterfaceImplProperty, value);
        _viewModel.LoggingContentOwner = value;
      }
    }

    public bool OnlyUserRelevantLogs
    {
      get => _viewModel.OnlyShowQuickInfo;
      set => _viewModel.OnlyShowQuickInfo = value;
    }

    public int RefreshIntervalSecond
    {
      get => _viewModel.AutoRefreshIntervalSec;
      set => _viewModel.AutoRefreshIntervalSec = value;
    }

    /// <summary>
    /// Runs in the tunneling phase, so these keys scroll RichTextBox even while a child has focus.
    /// e.Handled stays false, so the focused element still receives the key.
    /// </summary>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      base.OnPreviewKeyDown(e);
      switch (e.Key)
      {
        case Key.Down:
          RichTextBox.LineDown();
          break;
        case Key.Up:
          RichTextBox.LineUp();
          break;
        case Key.Next:
          RichTextBox.PageDown();
          break;
        case Key.Prior:
          RichTextBox.PageUp();
          break;
        case Key.End:
          RichTextBox.ScrollToEnd();
          break;
        case Key.Home:
          RichTextBox.ScrollToHome();
          break;
      }
    }

    private static void LogContentOwnerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d == null)
        return;
      if (!(d is LogContentView uctrl))
        return;
      uctrl.LogContentInterfaceImpl = (ILogContent)e.NewValue;
    }

    /// <summary>
    /// Steps the size by one; at 24 or more the click does nothing. The view model then rewrites
    /// only the size inside the current RTF.
    /// </summary>
    private void FontBigger_Click(object sender, RoutedEventArgs e)
    {
      e.Handled = true;
      const int maxSize = 24;
      if (_viewModel.FontSizeOfTraceLines >= maxSize)
        return;
      _viewModel.FontSizeOfTraceLines++;
    }

    /// <summary>
    /// Decreases while the size is at least 14, so from 14 one click reaches 13 and later clicks
    /// are ignored.
    /// </summary>
    private void FontSmaller_Click(object sender, RoutedEventArgs e)
    {
      e.Handled = true;
      const int minSize = 14;
      if (_viewModel.FontSizeOfTraceLines < minSize)
        return;
      _viewModel.FontSizeOfTraceLines--;
    }

    /// <summary>
    /// Stops and releases the view model's refresh timer when the control leaves the tree.
    /// </summary>
    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
      _viewModel?.Dispose();
    }
  }
}
