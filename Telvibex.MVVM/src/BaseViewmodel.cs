using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Telvibex.MVVM
{
    /// <summary>
    /// Base of the program's view models: raises PropertyChanged by name, by an expression naming
    /// the property (<c>NotifyPropertyChanged(m => Prop)</c>) or through SetField, and keeps the
    /// view model's language.
    /// </summary>
    public class BaseViewmodel : INotifyPropertyChanged, IDisposable
    {
        public BaseViewmodel()
        {
        }

        public BaseViewmodel(string language)
        {
            Language = language;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Language { get; set; }

        /// <summary>
        /// Raises PropertyChanged with the name of the member the expression's body reads; the
        /// lambda's parameter is not used (<c>m => Prop</c> reads this view model's Prop).
        /// </summary>
        public void NotifyPropertyChanged<TProperty>(Expression<Func<BaseViewmodel, TProperty>> property)
        {
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs from the field's value.
        /// </summary>
        /// <returns>true if the value changed</returns>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public virtual void Dispose()
        {
        }
    }
}
