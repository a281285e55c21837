/*
 * Shows a shared list of logged values, filtered by context, and keeps their comparison display up
 * to date. Changes to the shared list hook or unhook item handlers and then refilter; a new
 * ContextFilter also refilters. Any item property change other than ForegroundIsEqual and
 * ValueForCompare raises ForegroundIsEqual again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Telvibex.Common.Wpf.Applications.ItemViewModels;
using Telvibex.MVVM;

namespace Telvibex.Common.Wpf.Applications.ViewModels.DevelopAndTest
{
    public class ErgebnisListViewModel : BaseViewmodel
    {
        private readonly ObservableCollection<LoggingItemViewModel> _valueLoggingList;
        private readonly ObservableCollection<LoggingItemViewModel> _filteredList = new ObservableCollection<LoggingItemViewModel>();
        private string _contextFilter;

        public ErgebnisListViewModel(ObservableCollection<LoggingItemViewModel> valueLoggingList)
        {
            _valueLoggingList = valueLoggingList;
            _valueLoggingList.CollectionChanged += (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args) =>
            {
                // Only the first item of an Add or Remove is handled. Items present at
                // construction get a handler only after they are removed and added again, as an
                // update that moves them to the end does.
                if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    ((LoggingItemViewModel)args.NewItems[0]).PropertyChanged += Item_OnPropertyChanged;
                }
                else if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                {
                    ((LoggingItemViewModel)args.OldItems[0]).PropertyChanged -= Item_OnPropertyChanged;
                }
                Filter();
            };

            _filteredList.AddRange(valueLoggingList);
        }


        public ObservableCollection<LoggingItemViewModel> ValueLoggingList => _valueLoggingList;

        public ObservableCollection<LoggingItemViewModel> FilteredList => _filteredList;

        public string ContextFilter
        {
            get => _contextFilter;
            set
            {
                if (SetField(ref _contextFilter, value))
                {
                    Filter();
                }
            }
        }

        private void Filter()
        {
            _filteredList.Clear();
            // Matching is a case-insensitive substring test, so the filter "temp" keeps the
            // context "ZoneTemperature". An empty or blank filter keeps all items.
            _filteredList.AddRange(_valueLoggingList.Where(m =>
                string.IsNullOrWhiteSpace(_contextFilter) ||
                m.Context.ToLower().Contains(_contextFilter.ToLower())));
            NotifyPropertyChanged("FilteredList");
        }

        public void ClearList()
        {
            _valueLoggingList?.Clear();
            _filteredList?.Clear();
        }

        public void SetCurrentValuesAsCompareValues()
        {
            foreach (var item in ValueLoggingList)
            {
                // Copies each item's latest value into its comparison value, so the current values
                // become the new baseline.
                item.SetCompareValue(item.LastCalculatedValue);
            }
        }

        private void Item_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = sender as LoggingItemViewModel;
            // Skipping ForegroundIsEqual stops the raised notification from re-entering this
            // handler without end.
            if (e.PropertyName != nameof(LoggingItemViewModel.ForegroundIsEqual) &&
                e.PropertyName != nameof(LoggingItemViewModel.ValueForCompare))
            {
                item?.NotifyPropertyChanged(m => item.ForegroundIsEqual);
            }
        }
    }
}
