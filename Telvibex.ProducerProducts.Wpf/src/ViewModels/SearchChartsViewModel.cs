/*
 * Backs a chart search screen. Init stores the interactor and base data, sets the plus flag and
 * fills a sorted list of distinct image descriptions for the current language. The search command
 * is enabled once a property is selected. It clears the image list and fetches matching product
 * images on a worker thread through the interactor's callback. Back on the UI thread, it converts
 * each SVG to a bitmap and adds it as an item. For languages other than "de", an English-text
 * rendering is tried first, with the plain conversion as fallback.
 */
using Telvibex.Common.Wpf;
using Telvibex.Common.Wpf.Applications;
using Telvibex.Constants;
using Telvibex.Datamodel.Campus;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PrismServices;
using Telvibex.Standard.ProducerProducts;
using Telvibex.ProducerProducts.DataService;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using Telvibex.ProducerProducts.Wpf.Interfaces;
using Telvibex.ProducerProducts.Wpf.ItemViewModels;
using SharpVectors.Converters;
using SharpVectors.Renderers.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Telvibex.Wpf.Svg;

namespace Telvibex.ProducerProducts.Wpf.ViewModels
{
    public class SearchChartsViewModel : BaseViewmodel
    {

        private DexBaseData _baseData;
        private ICommand _cmdSearch;
        private List<string> _allChartPropertyItemsDistinct = new List<string>();
        private IHpModulInteractorUi _hpInteractorUi;
        private bool _lupeVerwenden;
        private bool _plusUseable;
        private ObservableCollection<ItemImageViewModel> _svgImageItems = new ObservableCollection<ItemImageViewModel>();
        private SvgImageTextTranslator _svgTextTranslator;

        public SearchChartsViewModel(string language) : base(language)
        {
            LupeVerwenden = true;

        }

        public List<string> AllChartPropertyItemsDistinct => _allChartPropertyItemsDistinct;

        /// <summary>
        /// Created on first access and cached. CanExecute reads SelectedChartProperty, an
        /// auto-property that raises no change notification of its own.
        /// </summary>
        public ICommand CmdSearch => _cmdSearch ??
                                    (_cmdSearch = new RelayCommand(CmdSearch_Execute, CmdSearch_CanExecute));

        public ObservableCollection<ItemImageViewModel> ImageItems => _svgImageItems;

        public bool LupeVerwenden
        {
            get => _lupeVerwenden;
            set
            {
                _lupeVerwenden = value;
                NotifyPropertyChanged(m => LupeVerwenden);
            }
        }

        public bool PlusUseable
        {
            get => _plusUseable;
            set => SetField(ref _plusUseable, value);
        }

        public string SelectedChartProperty { get; set; }

        public void Init(IHpModulInteractorUi hpInteractorUi, DexBaseData baseData, bool? plusUsable)
        {
            _baseData = baseData;
            _hpInteractorUi = hpInteractorUi;
            // A null argument becomes false.
            PlusUseable = plusUsable.GetValueOrDefault();
            // Built on every Init from a fixed text table; UpdateImageList uses it only when
            // Language is not "de".
            _svgTextTranslator = new SvgImageTextTranslator(HandelsprodukteDiagrammTexte.DiagrammTexteDeEn);
            CreatePossiblePropertyItems();
        }

        /// <summary>
        /// Clears Selected on every item in the list, then marks the given item.
        /// </summary>
        public void MarkAsSelectThisItemOnly(ItemImageViewModel item)
        {
            foreach (ItemImageViewModel m in _svgImageItems)
                m.Selected = false;
            item.Selected = true;
        }
        private bool CmdSearch_CanExecute(object obj)
        {
            return !string.IsNullOrEmpty(SelectedChartProperty);
        }

        private async void CmdSearch_Execute(object obj)
        {
            // Close is called in the continuation and again in finally, so the indicator is also
            // closed when the fetch or the conversion throws.
            BusyIndicator busyIndicator = BusyIndicator.Start(null);
            try
            {
                _svgImageItems.Clear();

                // If the interactor or its callback is null, the result is null and
                // UpdateImageList returns at once. The continuation runs on the UI context, so the
                // ObservableCollection is changed on the UI thread. If the fetch throws, t.Result
                // rethrows, and await passes that on to the catch below.
                await Task.Run(() => _hpInteractorUi?.OnGetProductImagesByDescription?.Invoke(SelectedChartProperty, Language))
                          .ContinueWith(t =>
                                        {
                                            UpdateImageList(t.Result);
                                            busyIndicator?.Close();
                                        }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception ex)
            {
                PrismServiceManager.Instance.Resolve<ILoggingService>()?.ErrorFormat(GetType(), "{0}: {1}", nameof(CmdSearch_Execute), ex.Message);
            }
            finally
            {
                busyIndicator?.Close();
            }
        }

        private void CreatePossiblePropertyItems()
        {
            // Cleared first, so repeated Init calls don't duplicate entries.
            _allChartPropertyItemsDistinct.Clear();
            List<string> allDescriptions = ProducerProductsDS.Instance.ReadProductImageDescriptionsDistinct(Language);
            // OrderBy uses the default string comparer. A null result leaves the list empty.
            allDescriptions = allDescriptions?.OrderBy(m => m)?.ToList();
            if (allDescriptions != null)
                _allChartPropertyItemsDistinct.AddRange(allDescriptions);
        }

        private void UpdateImageList(List<CampusImage> images)
        {
            if (images == null || !images.Any())
                return;

            // One converter is shared by all images in the batch and disposed after the loop.
            StreamSvgConverter svgConverter = new StreamSvgConverter(new WpfDrawingSettings { TextAsGeometry = false, IncludeRuntime = false });

            foreach (CampusImage image in images)
            {
                BitmapImage converterResult = null;
                if (Language != "de")
                    converterResult = SvgImageHelper.CreateImageWithEnglishText(null, svgConverter, image, _svgTextTranslator);
                // Also reached when the English rendering yields null; images that still yield no
                // bitmap are skipped.
                if (converterResult == null)
                    converterResult = SvgImages.SvgByteArrayToBitmapImage(svgConverter, image.BinaryData);
                if (converterResult != null)
                {
                   var item = new ItemImageViewModel
                    {
                        ImageSource = converterResult,
                        PolymerFamilyAndName = image.Product?.Family + " / " + image.Product?.Name,
                        Product = image.Product
                    };
                    _svgImageItems.Add(item);
                }
            }

            svgConverter.Dispose();
        }
    }
}
