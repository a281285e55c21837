/*
 * User control base that implements property change notification, with three ways to raise
 * PropertyChanged: with an explicit sender, from a lambda naming the property, or from the
 * caller's member name, while SetField combines the equality check, the store and the
 * notification.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Applications
{
	public class BaseUserControl : UserControl, INotifyPropertyChanged
	{
		#region Public events

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion Public events

		#region Public Methods

		/// <summary>
		/// Raises the event with the given sender instead of this control, so listeners see
		/// whatever object the caller passes.
		/// </summary>
		public void NotifyPropertyChanged(object sender, string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(sender, new PropertyChangedEventArgs(propertyName));
		}

		public void NotifyPropertyChanged<TResult>(Expression<Func<BaseUserControl, TResult>> property)
		{
			// The lambda body must be a plain member access; for c => c.Width the name is "Width",
			// and any other shape makes this cast throw InvalidCastException.
			var memberExpression = (MemberExpression)property.Body;
			var propertyName = memberExpression.Member.Name;
			var ev = PropertyChanged;
			if (ev != null)
				ev(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion Public Methods

		#region protected methods

		/// <summary>
		/// Notifies listeners that a property value has changed.
		/// </summary>
		/// <param name="propertyName">Name of the property used to notify listeners.  This
		/// value is optional and can be provided automatically when invoked from compilers
		/// that support <see cref="CallerMemberNameAttribute"/>.</param>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			var ev = PropertyChanged;
			if (ev != null)
				ev(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Set the value of a field of type <see cref="T"/>, then raise the <see cref="PropertyChanged"/>
		/// event if the value of the field changed.
		/// </summary>
		/// <param name="field">The field to conditionally set.</param>
		/// <param name="value">The value to set the field to.</param>
		/// <param name="propertyName">Name of the property used to notify listeners if the value changed
		/// (optional and can be provided automatically when invoked from compilers that support
		/// <see cref="CallerMemberNameAttribute"/>).</param>
		/// <returns><c>true</c> if the value changed, otherwise <c>false</c> (i.e. the field was already of that value).</returns>
		protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			// Default equality decides, so assigning an equal value returns false and raises
			// nothing; reference types without an Equals override compare by reference.
			if (EqualityComparer<T>.Default.Equals(field, value))
			{
				return false;
			}

			field = value;
			OnPropertyChanged(propertyName);
			return true;
		}
		
		#endregion protected methods
	}
}
