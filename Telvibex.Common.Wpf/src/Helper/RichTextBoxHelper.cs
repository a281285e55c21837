using System;
using System.Windows;
using System.Windows.Controls;

using SD = System.Drawing;
using System.IO;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;

using Microsoft.Win32;
using System.Text;
using System.Windows.Interop;
using Telvibex.Common;



namespace Telvibex.Common.Wpf.Helper;

public class RichTextBoxHelper

{

    /// <summary>
    ///  RTF text that is loaded into the attached RichTextBox.
    /// </summary>
    public static readonly DependencyProperty BindableSourceProperty = DependencyProperty.RegisterAttached("BindableSource", typeof(string), typeof(RichTextBoxHelper), new UIPropertyMetadata(null, BindableSourcePropertyChanged));
    /// <summary>
    /// Each change starts a new thread whose only work is to call back into the application
    /// dispatcher. Loading therefore still happens on the UI thread, at Background priority.
    /// </summary>
    public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
        Thread oThread = new Thread(new ThreadStart(() => {
            try {
                if (o is not RichTextBox rtfBox)
                    return;


                string rtfText = (string)(e.NewValue);
                // Null or empty RTF leaves the previous content in place.
                if (!string.IsNullOrEmpty(rtfText)) {

                    // Invoke blocks the worker thread until the load has run.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(

                    // der call aus dem Thread muß hier in den DispatcherThread umgeschwenkt werden. 
                    // sonst gibts wegen dem Thread-apartment Fehlermeldungen

                    delegate () {

                        // Skip loads whose text is no longer the current bound value.
                        if (GetBindableSource(rtfBox) != rtfText)
                            return;

                        TextRange range = new TextRange(rtfBox.Document.ContentStart, rtfBox.Document.ContentEnd);

                        // Clearing first means the load into Selection fills an empty document
                        // instead of adding to old content.
                        range.Text = string.Empty;

                        // ASCII encoding turns any non-ASCII character into '?', so the text must
                        // be RTF with non-ASCII characters escaped.
                        using (MemoryStream ms = new MemoryStream(Encoding.ASCII.GetBytes(rtfText))) {
                            rtfBox.Selection.Load(ms, DataFormats.Rtf);
                        }
                    }
                    ));

                }

            }
            catch (Exception) {
                // try-catch ist notwendig, weil eine Exception in diesem Thread sonst ungehandelt bleibt
                // und im AppDomain-UnhandledException-Event die Anwendung beendet
            }

        }));
        oThread.Start();
    }

    public static string GetBindableSource(DependencyObject obj)
    {
        return (string)obj.GetValue(BindableSourceProperty);
    }

    public static void SetBindableSource(DependencyObject obj, string value)
    {
        obj.SetValue(BindableSourceProperty, value);
    }

}
