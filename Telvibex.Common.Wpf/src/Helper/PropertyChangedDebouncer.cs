/*
 * Collapses bursts of PropertyChanged events into one callback. Each change to a property with a
 * public setter stores its name and restarts a dispatcher timer, and the tick stops the timer and
 * passes the last stored name to the action. Example: with 300 ms, changes to A at 0 ms and B at
 * 100 ms lead to one call with "B" near 400 ms.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace Telvibex.Common.Wpf.Helper;

public class PropertyChangedDebouncer
{
    private readonly Action<string>? _action;
    private readonly DispatcherTimer _timer;
    private string _propertyName = string.Empty;

    public PropertyChangedDebouncer(INotifyPropertyChanged source, TimeSpan debounceTime, Action<string>? action)
    {
        _action = action;
        _timer = new DispatcherTimer {
            Interval = debounceTime
        };
        _timer.Tick += (s, e) => {
            _timer.Stop();
            lock (_propertyName) {
                _action?.Invoke(_propertyName);
            }
        };

        source.PropertyChanged += (s, e) => {
            // Null names (all-properties notifications), unknown properties and read-only or
            // privately settable properties do not start the timer.
            if (e.PropertyName == null || !HasPublicSetter(source, e.PropertyName))
                return;

            lock (_propertyName) {
                _propertyName = e.PropertyName!;
            }

            _timer.Stop();
            _timer.Start();
        };
    }

    private bool HasPublicSetter(INotifyPropertyChanged obj, string propertyName)
    {
        var property = obj.GetType().GetProperty(propertyName);
        return property?.GetSetMethod(nonPublic: false) != null;
    }
}
