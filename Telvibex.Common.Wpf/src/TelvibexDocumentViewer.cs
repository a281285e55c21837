/*
 * DocumentViewer whose print command prints the shown FixedDocument on the default queue, titled
 * with PrintOrderTitle. When the user picks a page range, the IFixedDocumentPagesCreator narrows
 * the document to those pages before printing. Afterwards all pages are selected again, also after
 * a failure, whose message is shown in a box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Printing;
using Telvibex.Interfaces;

namespace Telvibex.Common.Wpf
{
  public class TelvibexDocumentViewer : DocumentViewer
  {
    public static readonly DependencyProperty FixedDocumentPagesCreatorProperty = DependencyProperty.Register("FixedDocumentPagesCreator", typeof(IFixedDocumentPagesCreator), typeof(TelvibexDocumentViewer), new PropertyMetadata(null));

    public IFixedDocumentPagesCreator FixedDocumentPagesCreator
    {
      get => (IFixedDocumentPagesCreator)GetValue(FixedDocumentPagesCreatorProperty);
      set => SetValue(FixedDocumentPagesCreatorProperty, value);
    }

    protected override void OnPrintCommand()
    {
      try
      {
        var dlg = new PrintDialog();

        dlg.PrintQueue = LocalPrintServer.GetDefaultPrintQueue();
        dlg.PrintTicket = dlg.PrintQueue.DefaultPrintTicket;
        // Offers a typed page range but no print-the-selection option.
        dlg.SelectedPagesEnabled = false;
        dlg.UserPageRangeEnabled = true;
        dlg.PageRangeSelection = PageRangeSelection.AllPages;
        // Nur für die gewählten Seiten ausführen. Danach immer alles drucken!
        if (dlg.ShowDialog() == true)
        {
          if (dlg.PageRangeSelection == PageRangeSelection.UserPages)
            FixedDocumentPagesCreator.SelectPages(dlg.PageRange.PageFrom, dlg.PageRange.PageTo);
          // Needs a FixedDocument, and for a page range a non-null FixedDocumentPagesCreator.
          // Otherwise an error is shown and nothing prints.
          var currentFixedDocument = Document as FixedDocument;
          dlg.PrintDocument(currentFixedDocument.DocumentPaginator, this.PrintOrderTitle);
          // Undoes the page narrowing once printing has been sent.
          FixedDocumentPagesCreator?.SelectAllPages();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        FixedDocumentPagesCreator?.SelectAllPages();
      }
    }

    public string PrintOrderTitle { get; set; }
  }
}
