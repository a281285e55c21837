/*
 * Builds and refreshes a side-by-side comparison grid: the first column lists property names and
 * each further column shows one product's values. The columns are rebuilt from the
 * CompareProductsViewModel in two cases. One is when that view model raises OnFilterChanged, which
 * is hooked up whenever the DataContext changes. The other is when an ItemAddedForCompareEvent
 * delivers a successful data sheet, which is first added to the view model. In both paths the
 * columns are rebuilt before NotifyChanges is called, so they match the product list when changes
 * are announced.
 */
using System;
using System.Windows;
using Telvibex.Datamodel.Campus;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf.PrismEvents;
using Telvibex.ProducerProducts.Wpf.ViewModels;
using Prism.Events;
using Controls = System.Windows.Controls;
using Data = System.Windows.Data;

namespace Telvibex.ProducerProducts.Wpf.Views;

public partial class CompareProductsWindow
{
    readonly Controls.DataGridTemplateColumn _dataGridTemplateColumn;
    CompareProductsViewModel? _viewModel;
    readonly Thickness _thickness3 = new (3);

    public CompareProductsWindow()
    {
        InitializeComponent();
        UiHelper.MergeWithMainWindowResourceDictionary(Resources);

        try
        {
            DataContextChanged += (sender, args) =>
            {
                _viewModel = DataContext as CompareProductsViewModel;
                if (_viewModel is null)
                {
                    return;
                }

                _viewModel.OnFilterChanged += () =>
                {
                    CreateCompareGridColumns();
                    _viewModel.NotifyChanges();
                };
            };

            // Created once and re-added on every rebuild, so the property-name column keeps its
            // template and sorts by PropertyName.
            _dataGridTemplateColumn = new Controls.DataGridTemplateColumn
            {
                Header = string.Empty,
                CellTemplate = (DataTemplate)FindResource("templateProperty"),
                SortMemberPath = nameof(CampusProperty.PropertyName)
            };

            var eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<ItemAddedForCompareEvent>().Subscribe(OnItemAddedForCompare);
        }
        catch (Exception)
        {
            throw;
        }
    }

    void CreateCompareGridColumns()
    {
        try
        {
            DataGrid.Columns.Clear();
            // With no products the grid stays completely empty, including the property-name
            // column.
            if (!_viewModel!.ExistProducts())
            {
                return;
            }

            DataGrid.Columns.Add(_dataGridTemplateColumn);
            // Zero-based index that follows the order of GetAllProducts, so the third product
            // reads index 2 of each row.
            var column = 0;
            var products = _viewModel.GetAllProducts();
            foreach (var product in products)
            {
                var dataGridTemplateColumn = CreateDataGridTemplateColumn(product, column);
                DataGrid.Columns.Add(dataGridTemplateColumn);
                column++;
            }
        }
        catch (Exception ex)
        {
            PrismServiceManager.Instance.Resolve<ILoggingService>()?.ErrorFormat(GetType(), "{0}: {1}", nameof(CreateCompareGridColumns), ex.Message);
        }
    }

    Controls.DataGridTemplateColumn CreateDataGridTemplateColumn(CampusProduct item, int column)
    {
        var dataGridTemplateColumn = new Controls.DataGridTemplateColumn
        {
            Header = item.Name
        };

        // Binds read-only to the row item's indexer, so a column built with index n shows the
        // row's value at [n].
        var binding = new Data.Binding("[" + column + "]")
        {
            Mode = Data.BindingMode.OneWay
        };

        var textBlockFactory = new FrameworkElementFactory(typeof(Controls.TextBlock));
        textBlockFactory.SetBinding(Controls.TextBlock.TextProperty, binding);
        textBlockFactory.SetValue(Controls.TextBlock.FontSizeProperty, 11d);
        textBlockFactory.SetValue(MarginProperty, _thickness3);
        textBlockFactory.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
        textBlockFactory.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);

        var cellTemplate = new DataTemplate { VisualTree = textBlockFactory};
        dataGridTemplateColumn.CellTemplate = cellTemplate;

        return dataGridTemplateColumn;
    }

    void OnItemAddedForCompare(object obj)
    {
        // The payload must be a Tuple<bool, ProductDataSheet>. When the first item is false,
        // nothing is added and the grid is left unchanged.
        var (success, dataSheet) = (Tuple<bool, ProductDataSheet>)obj;

        if (!success)
        {
            return;
        }

        _viewModel!.AddProductItem(dataSheet);
        CreateCompareGridColumns();
        _viewModel.NotifyChanges();
    }
}
