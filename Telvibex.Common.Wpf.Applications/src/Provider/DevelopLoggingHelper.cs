/*
 * Keeps one shared, observable list of the latest logged value per context for develop mode,
 * created on first access to Instance. Each payload either refreshes the entry with the same
 * context or appends a new one, so each context appears at most once.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Telvibex.Common.Wpf.Applications.ItemViewModels;
using Telvibex.EventLogging;

namespace Telvibex.Common.Wpf.Applications.Provider
{
    /// <summary>
    /// A singleton instance to handle the logging values for the develop-mode
    /// </summary>
    public class DevelopLoggingHelper
    {
        private ObservableCollection<LoggingItemViewModel> _valueLoggingList = new ObservableCollection<LoggingItemViewModel>();
        private static DevelopLoggingHelper instance;

        public static DevelopLoggingHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DevelopLoggingHelper();
                }
                return instance;
            }
        }

        public ObservableCollection<LoggingItemViewModel> ValueLoggingList => _valueLoggingList;

        public void AddOrUpdateLoggingValue(PayloadLogging payload)
        {
            // SingleOrDefault depends on contexts being unique, which this method keeps by adding
            // only when no match exists.
            var item = _valueLoggingList.SingleOrDefault(m => m.Context == payload.Context);
            if (item != null)
            {
                item.LastCalculatedValue = payload.Value;
                item.TimeStamp = payload.TimeStamp;
                // Removing and re-adding moves the updated entry to the end and raises Remove and
                // then Add notifications for listeners of the collection.
                var index = _valueLoggingList.IndexOf(item);
                _valueLoggingList.RemoveAt(index);
                _valueLoggingList.Add(item);
            }
            else
            {
                // ValueForCompare is set only here, so later updates keep the first value as the
                // comparison baseline.
                _valueLoggingList.Add(new LoggingItemViewModel
                {
                    LastCalculatedValue = payload.Value,
                    Context = payload.Context,
                    TimeStamp = payload.TimeStamp,
                    ValueForCompare = payload.Value,
                    Namespace = payload.Namespace
                });
            }
        }
    }
}
