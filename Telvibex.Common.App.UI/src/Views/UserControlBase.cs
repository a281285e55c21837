/*
 * Base for user controls that raise PropertyChanged for their own properties; SetField stores a
 * value and raises the event only when it differs under the type's default equality, returning
 * whether it changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace Telvibex.Common.App.UI.Views
{
	public class UserControlBase : UserControl, INotifyPropertyChanged
	{
		#region events
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion
		#region protected method
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return false;
			field = value;
			OnPropertyChanged(propertyName);
			return true;
		}
		#endregion
	}
}
