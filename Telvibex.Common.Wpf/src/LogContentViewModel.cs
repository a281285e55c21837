/*
 * Supplies the text and commands of a log viewer. It reads trace lines either from user-chosen
 * files or from an ILogContent owner, keeps the lines containing the filter text, and renders them
 * as one RTF string with warnings and errors colored. Searching, opening files and each tick of a
 * System.Timers.Timer all run the same sequence: set IsPrepareDataInProgress, clear
 * RtfFormatedText, let ReadAndFilterTraces fill FilteredLines, build the new text with
 * FormatLinesAsRtf, then clear the flag. While files are selected the timer stays stopped, and
 * clearing the selection resumes auto-refresh. Changing the font size edits the size inside the
 * existing RTF instead of reading again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Telvibex.Common.Wpf.Interfaces;
using Telvibex.Interfaces;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Microsoft.Win32;

namespace Telvibex.Common.Wpf
{
  public class LogContentViewModel : BaseViewmodel, ILogContentViewModel
  {
    #region Member
    /// <summary>
    /// Empty document shown when there are no lines to render. It holds the same font and color
    /// table that CreateContentAsRtfFormat writes, closed at once. Color 1 marks warnings and color
    /// 2 marks errors.
    /// </summary>
    public const string RTF_HEADER = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1031{\fonttbl{\f0\fnil\fcharset0 Courier New;}{\colortbl ;\red0\green77\blue187;\red255\green0\blue0;}}}";
    /// <summary>
    /// Filter texts already searched for, each stored once by TryToAddFilterTextToHistorie after a
    /// search.
    /// </summary>
    private readonly ObservableCollection<string> _filterTextHistorie = new ObservableCollection<string>();
    private bool _autoRefresh;
    private int _autoRefreshIntervalSec;
    private ICommand _cmdRtfTextUpdated;
    private ICommand _cmdSearch;
    private ICommand _cmdSelectTraceFiles;
    private string _currentFilterText;
    /// <summary>
    /// Null when no lines were read or none matched; FormatLinesAsRtf then yields an empty
    /// document.
    /// </summary>
    private string[] _filteredLines;
    /// <summary>
    /// Written as the RTF \fs value, which RTF counts in half-points, so 16 renders as 8-point
    /// text.
    /// </summary>
    private int _fontSize = 16;
    private bool _isPrepareDataInProgress;
    private ILogContent _loggingContentOwner;
    private ILoggingService _loggingService;
    private bool _onlyShowQuickInfo = true;
    private string _rtfFormatedText;
    /// <summary>
    /// Null while trace lines come from the owner. It holds the dialog's file names while files are
    /// shown.
    /// </summary>
    private string[] _selectedFileNames;
    /// <summary>
    /// Raises Elapsed on a thread-pool thread. Both constructors reset its interval through
    /// AutoRefreshIntervalSec, and it runs only after AutoRefresh is set to true.
    /// </summary>
    private Timer _timer = new Timer(5000d);
    private bool _useLocalTraces;
    #endregion

    #region Constructor
    /// <summary>
    /// Used by the view, which hands over the owner later through LoggingContentOwner.
    /// </summary>
    public LogContentViewModel()
    {
      AutoRefreshIntervalSec = 5;
      _timer.Elapsed += Timer_Elapsed;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="loggingContentOwner"></param>
    public LogContentViewModel(ILogContent loggingContentOwner)
    {
      _loggingContentOwner = loggingContentOwner;
      AutoRefreshIntervalSec = 5;
      _timer.Elapsed += Timer_Elapsed;
    }
    #endregion
    #region Properties

    public bool AutoRefresh
    {
      get => _autoRefresh;
      // This setter is the switch for periodic refresh. Timer_Elapsed and the file-selection
      // command also check _autoRefresh before they restart the timer.
      set
      {
        _autoRefresh = value;
        NotifyPropertyChanged(m => AutoRefresh);
        if (_autoRefresh)
          _timer.Start();
        else
          _timer.Stop();
      }
    }

    public int AutoRefreshIntervalSec
    {
      get => _autoRefreshIntervalSec;
      // Converted to milliseconds, so 5 gives 5000. System.Timers.Timer rejects an interval of
      // zero or less by throwing.
      set
      {
        _autoRefreshIntervalSec = value;
        NotifyPropertyChanged(m => AutoRefreshIntervalSec);
        _timer.Interval = _autoRefreshIntervalSec * 1000;
      }
    }

    public ICommand CommandSearch => _cmdSearch ??= new RelayCommand(CommandSearch_Executed, CommandSearch_CanExecuted);

    public string CurrentFilterText
    {
      get => _currentFilterText;
      set
      {
        _currentFilterText = value;
        NotifyPropertyChanged(m => CurrentFilterText);
      }
    }

    public string[] FilteredLines
    {
      get => _filteredLines;
      // InfoFoundLines is derived from this array, so its change is announced as well.
      set
      {
        _filteredLines = value;
        NotifyPropertyChanged(m => FilteredLines);
        NotifyPropertyChanged(m => InfoFoundLines);
      }
    }

    public ObservableCollection<string> FilterTextHistorie => _filterTextHistorie;

    public int FontSizeOfTraceLines
    {
      get => _fontSize;
      // Rewrites only the \fs number in the current RTF instead of reading the traces again; the
      // busy flag brackets that rewrite.
      set
      {
        _fontSize = value;
        IsPrepareDataInProgress = true;
        RtfFormatedText = ChangeOnlyTheFontSize();
        IsPrepareDataInProgress = false;
      }
    }

    public string InfoFoundLines
    {
      // For example, three lines give "L: 3"; a null or empty array gives null.
      get
      {
        if (_filteredLines == null || !_filteredLines.Any())
          return null;
        return "L: " + _filteredLines.Count();
      }
    }

    public bool IsPrepareDataInProgress
    {
      get => _isPrepareDataInProgress;
      set
      {
        _isPrepareDataInProgress = value;
        NotifyPropertyChanged(m => IsPrepareDataInProgress);
      }
    }

    /// <summary>
    ///   Interface eine Funktion im Eigentümer Formular auf.
    /// </summary>
    public ILogContent LoggingContentOwner
    {
      get => _loggingContentOwner;
      set => _loggingContentOwner = value;
    }
    
    public ILoggingService LoggingService { set => _loggingService = value; }

    public bool OnlyShowQuickInfo
    {
      get => _onlyShowQuickInfo;
      set
      {
        _onlyShowQuickInfo = value;
        NotifyPropertyChanged(m => OnlyShowQuickInfo);
      }
    }

    public string RtfFormatedText
    {
      get => _rtfFormatedText;
      set
      {
        _rtfFormatedText = value;
        NotifyPropertyChanged(m => RtfFormatedText);
      }
    }

    public object RtfTextUpdatedCommand => _cmdRtfTextUpdated ??= new RelayCommand(RtfTextUpdatedCommand_Executed);

    public string[] SelectedFileNames
    {
      get
      {
        if (_selectedFileNames == null)
          return null;
        return _selectedFileNames;
      }
    }

    public ICommand SelectTraceFilesCommand => _cmdSelectTraceFiles ??= new RelayCommand(CmdSelectTraceFiles_Executed, CmdSelectTraceFiles_CanExecuted);

    public bool TraceLinesFromFiles => _selectedFileNames != null && _selectedFileNames.Any();
    public bool UseLocalTraces { get => _useLocalTraces;
      set => _useLocalTraces = value; }
    #endregion
    #region Methods

    /// <summary>
    /// Removes the spaces after each opening bracket, looping because one Replace pass turns "[  "
    /// into "[ " again, then drops empty brackets. Example: "[  ] start" becomes "[ ] start", then
    /// "[] start", then " start". Null or empty input is returned unchanged.
    /// </summary>
    public string CleanLogInfo(string info)
    {
      try
      {
        if (!string.IsNullOrEmpty(info))
        {
          while (info.IndexOf("[ ", StringComparison.Ordinal) >= 0)
            info = info.Replace("[ ", "[");
          if (info.IndexOf("[]", StringComparison.Ordinal) >= 0)
            info = info.Replace("[]", string.Empty);
        }
      }
      catch (Exception ex)
      {
        _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, ex.Message);
      }

      return info;
    }

    /// <summary>
    /// Stops the timer before detaching the handler and disposing it; the view calls this on
    /// unload.
    /// </summary>
    public override void Dispose()
    {
        if (_timer != null)
        {
          _timer.Stop();
          _timer.Close();
          _timer.Elapsed -= Timer_Elapsed;
          _timer.Dispose();
        }
    }

    /// <summary>
    ///   Lesen die Files der gemerkten Pfade.
    /// </summary>
    /// <returns>
    ///   Die gelesenen Zeilen.
    ///   Null wenn eine Exception auftrat.
    /// </returns>
    public string[] GetTraceLinesFromFiles(IEnumerable<string> fileNames)
    {
      try
      {
        // Each file's lines follow a header line starting with "<SEPARATOR>".
        // PrepareAndFilterTraces keeps such lines whatever the filter, so file boundaries stay
        // visible. Any exception, including one from a null fileNames, discards every line read so
        // far and returns null.
        var lines = new List<string>();
        foreach (var fileName in fileNames)
        {
          lines.Add("<SEPARATOR> --------------------- " + fileName);
          var readError = string.Empty;
          // Files are read with code page 1252, which .NET offers only once the code-page provider is registered.
          Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
          var items = TextFileHelper.ReadCurrentLinesFromTextfile(fileName, null, Encoding.GetEncoding(1252), ref readError);
          lines.AddRange(items);
        }
        return lines.ToArray();
      }
      catch (Exception)
      {
        return null;
      }
    }
    /// <summary>
    /// Prepare and filter the trace lines.
    /// </summary>
    /// <param name="items"> trace lines</param>
    /// <returns>return 0 if ok; return non-zero if not ok; </returns>
    public int PrepareAndFilterTraces(string[] items)
    {
      try
      {
        // Null or empty input returns 1 before FilteredLines is reset, so the lines of the
        // previous read stay in place and are formatted again.
        if (items == null || items.GetLength(0) == 0)
          return 1;
        FilteredLines = null;
        List<string> source;
        // Keeps a line when the filter is empty, when the line contains the filter text (ordinal,
        // so case-sensitive), or when it starts with "<SEPARATOR>". Example: the filter "ERROR"
        // keeps "[ERROR] x" and the file header, and drops "[WARN ] y".
        source = items.Where(o => string.IsNullOrEmpty(_currentFilterText) || o.IndexOf(_currentFilterText, StringComparison.Ordinal) >= 0 || o.IndexOf("<SEPARATOR>", StringComparison.Ordinal) == 0).ToList();
        // With no match, FilteredLines keeps the null from the reset above.
        if (!source.Any())
          return 1;
        FilteredLines = source.ToArray();
        return 0;
      }
      catch (Exception)
      {
        return -1;
      }
    }
    /// <summary>
    /// Change only the font size into the source string
    /// </summary>
    /// <returns>given string with a changed font size</returns>
    private string ChangeOnlyTheFontSize()
    {
      if (string.IsNullOrEmpty(_rtfFormatedText))
        return null;
      var content = _rtfFormatedText;
      // Replaces the digits between the first "\f0\fs" and the next "\cf". Example with _fontSize
      // 17: "\f0\fs16\cf0 a\line}" becomes "\f0\fs17\cf0 a\line}". Text lacking either marker,
      // such as RTF_HEADER or a document without lines, is returned unchanged.
      var indexFStart = content.IndexOf(@"\f0\fs", StringComparison.Ordinal);
      if (indexFStart < 0)
        return content;
      indexFStart += @"\f0\fs".Length;
      var indexFEnd = content.IndexOf(@"\cf", indexFStart, StringComparison.Ordinal);
      if (indexFEnd < 0)
        return content;
      return content.Remove(indexFStart, indexFEnd - indexFStart).Insert(indexFStart, _fontSize.ToString());
    }

    private int TryToAddFilterTextToHistorie(string newFilterText)
    {
      try
      {
        // Adds only when the current filter is non-empty and the text is not yet in the history,
        // compared ordinally. It returns 0 when the text was added, 1 when it was not, and -1 on
        // an exception.
        if (!string.IsNullOrEmpty(_currentFilterText) && _filterTextHistorie.FirstOrDefault(o => string.Compare(o, newFilterText, StringComparison.Ordinal) == 0) == null)
        {
          _filterTextHistorie.Add(_currentFilterText);
          return 0;
        }
        return 1;
      }
      catch (Exception)
      {
        return -1;
      }
    }

    private bool CmdSelectTraceFiles_CanExecuted(object sender)
    {
      try
      {
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    ///   Open or select Files
    /// </summary>
    /// <param name="sender"></param>
    private void CmdSelectTraceFiles_Executed(object sender)
    {
      try
      {
        // Acts as a toggle. With files selected, the selection is cleared, which returns to the
        // owner's traces and resumes the timer; the shown text changes on the next tick or search.
        if (_selectedFileNames != null)
        {
          _selectedFileNames = null;
          if (_autoRefresh) _timer.Start();

          return;
        }

        // The timer pauses while the dialog is open and restarts only when nothing was opened
        // (OpenFile returns 1 or -1). After a successful open it stays stopped, because
        // Timer_Elapsed does not restart it while files are selected.
        if (_autoRefresh) _timer.Stop();
        // Open File
        var ret = OpenFile();
        if (ret != 0 && _autoRefresh) _timer.Start();
      }
      catch (Exception ex)
      {
        _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, ex.Message);
      }
    }

    private bool CommandSearch_CanExecuted(object obj) => true;

    /// <summary>
    /// Runs the same read-and-render sequence as a timer tick, but on the calling thread. The
    /// filter text goes into the history after rendering.
    /// </summary>
    private void CommandSearch_Executed(object obj)
    {
      IsPrepareDataInProgress = true;
      RtfFormatedText = null;
      ReadAndFilterTraces();
      RtfFormatedText = FormatLinesAsRtf(_filteredLines);
      IsPrepareDataInProgress = false;
      TryToAddFilterTextToHistorie(_currentFilterText);
    }

    private string CreateContentAsRtfFormat(string[] lines)
    {
      var sb = new StringBuilder();
      // Manage Font
      sb.Append(@"{\rtf1\ansi\ansicpg1252\deff0\deflang1031{\fonttbl{\f0\fnil\fcharset0 Courier New;}{\colortbl ;\red0\green77\blue187;\red255\green0\blue0;}}");

      // The size is written once and is directly followed by the first line's \cf word;
      // ChangeOnlyTheFontSize relies on this pair. Example: size 16 and the line "a" give
      // "\f0\fs16\cf0 a\line".
      var fontSizePart = @"\f0\fs" + _fontSize;
      sb.Append(fontSizePart);
      foreach (var item in lines)
      {
        // Backslashes are doubled and braces escaped so log text is not read as RTF control words or groups.
        var newItem = item.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}");
        // A line carrying both tags gets the warning color, because "[WARN ]" is tested first. cf0
        // is the default color.
        if (item.Contains("[WARN ]"))
          sb.Append(@"\cf1 " + newItem + @"\line");
        else if (item.Contains("[ERROR]"))
          sb.Append(@"\cf2 " + newItem + @"\line");
        else
          sb.Append(@"\cf0 " + newItem + @"\line");
      }

      // Closes the group opened by "{\rtf1"; the header's inner groups are already closed.
      sb.Append(@"}");
      return sb.ToString();
    }

    private string FormatLinesAsRtf(string[] lines)
    {
      // Every caller clears RtfFormatedText first, so a null line array yields RTF_HEADER there.
      // The font-size branch applies only when text is still present.
      if (lines == null)
      {
        if (string.IsNullOrEmpty(_rtfFormatedText))
          return RTF_HEADER;
        return ChangeOnlyTheFontSize();
      }

      return CreateContentAsRtfFormat(lines);
    }

    /// <summary>
    ///   Open Trace File
    /// </summary>
    /// <returns>
    ///   Return 0 if ok.
    ///   Return 1 if no file was selected.
    ///   Return -1 if exception occurs.
    /// </returns>
    private int OpenFile()
    {
      try
      {
        // Multiselect lets several files be read together, each preceded by its separator line.
        // The main window owns the modal dialog.
        var openFileDialog = new OpenFileDialog();
        var owner = Application.Current.MainWindow;
        openFileDialog.Multiselect = true;
        var dialogResult = openFileDialog.ShowDialog(owner);
        if (dialogResult == true)
        {
          // The names are stored before reading, so TraceLinesFromFiles is already true inside
          // ReadAndFilterTraces.
          _selectedFileNames = openFileDialog.FileNames;
          IsPrepareDataInProgress = true;
          RtfFormatedText = null;
          ReadAndFilterTraces();
          RtfFormatedText = FormatLinesAsRtf(_filteredLines);
          IsPrepareDataInProgress = false;
        }

        return dialogResult != true ? 1 : 0;
      }
      catch (Exception ex)
      {
        _loggingService?.Error(GetType(),  MethodBase.GetCurrentMethod()?.Name + " " + ex.Message);
        return -1;
      }
    }
    /// <summary>
    /// Datei einlesen Zeilen herausfiltern und konvertieren.
    /// </summary>
    /// <returns>
    /// Return 0 if OK. Return -1 if not ok.
    /// </returns>
    private int ReadAndFilterTraces()
    {
      try
      {
        var dispatcher = Application.Current.Dispatcher;
        // When called off the UI thread, the method re-runs itself through Dispatcher.Invoke,
        // which blocks until the UI-thread run finishes. The outer call then returns 0 whatever
        // that run returned.
        if (!dispatcher.CheckAccess())
        {
          dispatcher.Invoke(DispatcherPriority.Normal, new Func<Int32>(ReadAndFilterTraces));
        }
        else
        {
          // Stays null when no owner is set or the file read fails, and PrepareAndFilterTraces
          // then keeps the previous lines.
          string[] fromDataSource = null;
          if (TraceLinesFromFiles)
          {
            fromDataSource = GetTraceLinesFromFiles(SelectedFileNames);
          }
          else
          {
            // Read current(!) trace lines from logging content owner.
            _loggingContentOwner?.ReadTraces(_useLocalTraces, ref fromDataSource);
          }
          // Prepare and filter current trace lines
          PrepareAndFilterTraces(fromDataSource);
        }
        return 0;
      }
      catch (Exception)
      {
        return -1;
      }
    }

    private void RtfTextUpdatedCommand_Executed(object obj)
    {
    }

    private void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
      try
      {
        // Stopping first prevents a second tick from starting while this one runs. The finally
        // block restarts the timer, even if the refresh fails, while auto-refresh is on and no files are selected.
        _timer.Stop();
        // Invoke blocks this pool thread until the UI thread has rendered, so the restart in
        // finally comes only after the refresh ends.
        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
        {
          IsPrepareDataInProgress = true;
          RtfFormatedText = null;
          ReadAndFilterTraces();
          RtfFormatedText = FormatLinesAsRtf(_filteredLines);
          IsPrepareDataInProgress = false;
        }));
      }
      catch (Exception ex)
      {
        _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, ex.Message);
      }
      finally
      {
        if (_autoRefresh && _selectedFileNames == null) _timer.Start();
      }
    }
    #endregion
  }
}
