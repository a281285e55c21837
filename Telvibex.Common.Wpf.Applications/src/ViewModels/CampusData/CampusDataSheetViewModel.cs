/*
 * Presents a product data sheet for display and printing. The constructor resolves logging and
 * events from the service manager and subscribes to license checks. The result of a license check,
 * held in PlusUseable, decides whether print preview opens. Assigning ProductDataSheet raises
 * notifications for the images and the production note, and both are recomputed on every read.
 * Preview opens a modal window bound to this same view model. Printing sends a FlowDocument,
 * passed as the command parameter, to the default printer with page headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Telvibex.Common.Wpf.Applications.Properties;
using Telvibex.Common.Wpf.Applications.Views.CampusData;
using Telvibex.Common.Wpf.Printing;
using Telvibex.Constants;
using Telvibex.Datamodel.Campus;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.Standard.ProducerProducts;
using Prism.Events;
using SharpVectors.Converters;
using SharpVectors.Renderers.Wpf;

namespace Telvibex.Common.Wpf.Applications.ViewModels.CampusData
{

    public class CampusDataSheetViewModel : BaseViewmodel
    {
        private readonly ILoggingService _loggingService;
        private readonly SvgImageTextTranslator _svgTextTranslator;
        private ICommand _cmdPrintOut;
        private ICommand _cmdPrintPreview;
        private bool? _plusUseable;
        private ProductDataSheet _productDataSheet;

        public CampusDataSheetViewModel()
        {
            // The translator uses a German-English table of diagram texts and is used only for
            // sheets that are not German.
            _svgTextTranslator = new SvgImageTextTranslator(HandelsprodukteDiagrammTexte.DiagrammTexteDeEn);
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
            var eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<LicenseCheckedEvent>().Subscribe(OnLicenseChecked);
        }

        /// <summary>
        /// Each read converts all SVG images of the sheet into new bitmaps, in the sheet's order. A
        /// missing sheet or missing images give an empty list, and any failure is logged and gives
        /// null.
        /// </summary>
        public List<BitmapImage> BitmapImages
        {
            get
            {
                try
                {
                    var streamSvgConverter = new StreamSvgConverter(new WpfDrawingSettings { TextAsGeometry = false, IncludeRuntime = false });
                    var svgImages = ProductDataSheet?.Images?.Where(m => m.TypeOfImage == CampusImage.ETypeOfImage.Svg)?.ToList();
                    var list = new List<BitmapImage>();
                    svgImages?.ForEach(svgImg =>
                    {
                        // A Language starting with "de" in any case, such as "DE-de", keeps the
                        // original German texts. Every other language has its texts translated to
                        // English.
                        var bitmapImg = _productDataSheet.Language.ToLower().StartsWith("de")
                            ? SvgImageHelper.CreateImageWithOriginGermanText(null, streamSvgConverter, svgImg)
                            : SvgImageHelper.CreateImageWithEnglishText(null, streamSvgConverter, svgImg, _svgTextTranslator);
                        list.Add(bitmapImg);
                    });
                    streamSvgConverter.Dispose();
                    return list;
                }
                catch (Exception ex)
                {
                    _loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
                    return null;
                }
            }

        }

        public ICommand CmdPrintOut => _cmdPrintOut ?? (_cmdPrintOut = new RelayCommand(CmdPrintOut_Execute));

        public ICommand CmdPrintPreview => _cmdPrintPreview ?? (_cmdPrintPreview = new RelayCommand(CmdPrintPreview_Execute));

        public string HerstellungsHinweis
        {
            get
            {
                // The note appears only when the product State equals WasInProductionOrIsNew. Any
                // other state, or a missing sheet or product, gives null.
                return ProductDataSheet?.Product?.State == (int)CampusProduct.EState.WasInProductionOrIsNew
                    ? Resources.VermutlichNichtMehrVerfuegbar
                    : null;
            }
        }

        public bool? PlusUseable
        {
            get => _plusUseable;
            set
            {
                _plusUseable = value;
                NotifyPropertyChanged(m => PlusUseable);
            }
        }

        public ProductDataSheet ProductDataSheet
        {
            get => _productDataSheet;
            set
            {
                // Dependent notifications are sent only when SetField reports a change, so
                // assigning the same sheet again does not make bindings reread the images.
                if (SetField(ref _productDataSheet, value))
                {
                    OnPropertyChanged(nameof(BitmapImages));
                    OnPropertyChanged(nameof(HerstellungsHinweis));
                }
            }
        }

        private void CmdPrintOut_Execute(object obj)
        {
            try
            {
                // The parameter must be a FlowDocument. Anything else fails after the dialog is
                // confirmed, and the error is only logged.
                var flowDoc = obj as FlowDocument;
                var dialog = new PrintDialog();
                // Starts from the default local queue and its default ticket. Page selection and
                // custom ranges are disabled, so all pages print.
                dialog.PrintQueue = LocalPrintServer.GetDefaultPrintQueue();
                dialog.PrintTicket = dialog.PrintQueue.DefaultPrintTicket;
                dialog.SelectedPagesEnabled = false;
                dialog.UserPageRangeEnabled = false;
                dialog.PageRangeSelection = PageRangeSelection.AllPages;
                if (dialog.ShowDialog() ?? false)
                {
                    // Sizing the document to the printable area makes its pagination match the
                    // paper before the header paginator adds the two header texts.
                    flowDoc.PageHeight = dialog.PrintableAreaHeight;
                    flowDoc.PageWidth = dialog.PrintableAreaWidth;
                    var paginatorSource = ((IDocumentPaginatorSource)flowDoc).DocumentPaginator;
                    var paginatorTarget = new FlowDocHeaderPaginator(paginatorSource, new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight),
                        Resources.DataSheetHeader1, Resources.DataSheetHeader2);

                    if (paginatorSource != null)
                    {
                        dialog.PrintDocument(paginatorTarget, "Telvibex-Software (Commerical Products) - Print-Job");
                    }
                }
            }
            catch (Exception ex)
            {
                _loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }

        private void CmdPrintPreview_Execute(object obj)
        {
            try
            {
                // A null value, as before any license check, counts as not usable, so the user
                // sees a message instead of the preview.
                if (!(_plusUseable ?? false))
                {
                    MessageBox.Show(Resources.DruckenNurMitDerVollversionMoeglich, Resources.DruckenDruckvorschau,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                var window = new DataSheetPrintWindow
                {
                    DataContext = this,
                    Owner = Application.Current.MainWindow
                };
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                _loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }

        private void OnLicenseChecked(LicenseCheckedPayload payload)
        {
            // A null payload sets PlusUseable to null, which blocks print preview.
            PlusUseable = payload?.PlusUsable;
        }
    }
}
