/*
 * Adds property-change notification to a Window. SetField stores a value and raises
 * PropertyChanged only when the value differs under the type's default equality, and the compiler
 * fills in the caller's member name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Telvibex.Common.Wpf
{
  public class WindowBase : Window, System.ComponentModel.INotifyPropertyChanged
  {
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }
    /// <summary>
    /// Returns true when the value changed, false when it was equal and nothing was raised.
    /// </summary>
    protected bool SetField<T>(ref T field, T value, [CallerMemberName] String propertyName = null)
    {
      if (EqualityComparer<T>.Default.Equals(field, value))
      {
        return false;
      }
      else
      {
        field = value;
        OnPropertyChanged(propertyName);
        return true;
      }
    }
  }
}
