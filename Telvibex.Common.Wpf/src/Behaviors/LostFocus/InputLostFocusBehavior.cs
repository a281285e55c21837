/*
 * Abstract base for behaviors on a Control that exposes OnAction, a callback taking a string and
 * two objects, and Value, an extra object that derived behaviors pass along when they invoke it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Telvibex.Common.Wpf.Behaviors.LostFocus
{
    public abstract class InputLostFocusBehavior<T> : Microsoft.Xaml.Behaviors.Behavior<T> where T : System.Windows.Controls.Control
    {
        /// <summary>
        /// Static fields exist per constructed generic type, so each T registers its own OnAction
        /// and Value under a distinct owner type, and the same names never collide.
        /// </summary>
        public static readonly DependencyProperty OnActionProperty = DependencyProperty.RegisterAttached("OnAction", typeof(Action<string, object, object>), typeof(InputLostFocusBehavior<T>), new PropertyMetadata(null));

        public Action<string, object, object> OnAction
        {
            get => (Action<string, object, object>) GetValue(OnActionProperty);
            set => SetValue(OnActionProperty, value);
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached("Value", typeof(object), typeof(InputLostFocusBehavior<T>), new PropertyMetadata(null));

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }
}
