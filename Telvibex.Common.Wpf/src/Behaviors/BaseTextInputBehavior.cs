/*
 * Makes pressing Enter in the attached control act like leaving it. OnAttached adds a KeyDown
 * handler and OnDetaching removes it. For Key.Return, the handler raises the LostFocus routed
 * event on the control, and keyboard focus stays where it is. The class is abstract and generic
 * over Control, so derived behaviors choose the control type.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Behaviors
{
    public abstract class BaseTextInputBehavior<TControl> : Behavior<TControl>
        where TControl : Control
    {
        #region Methods

        protected override void OnAttached()
        {
            try
            {
                if (AssociatedObject != null)
                {
                    // A control still at the WPF default TabIndex of int.MaxValue gets -1; an
                    // index that was set explicitly is left alone.
                    if (this.AssociatedObject.TabIndex == int.MaxValue)
                    {
                        this.AssociatedObject.TabIndex = -1;
                    }
                    base.OnAttached();
                    this.AssociatedObject.KeyDown += this.AssociatedObject_KeyDown;
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnDetaching()
        {
            try
            {
                if (this.AssociatedObject != null)
                {
                    this.AssociatedObject.KeyDown -= this.AssociatedObject_KeyDown;
                    base.OnDetaching();
                }
            }
            catch (Exception)
            {
            }
        }

        private void AssociatedObject_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Key.Return triggers the event, and it is raised on whichever control sent
                // KeyDown.
                if (sender is Control control && e.Key == Key.Return)
                {
                    this.SendLostFocusEvent(control);
                }
            }
            catch (Exception)
            {
            }
        }

        private void SendLostFocusEvent(Control control)
        {
            try
            {
                // Raising the routed event directly runs LostFocus handlers on the control and its
                // ancestors without moving focus, so they run again on every Enter press.
                control.RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent));
            }
            catch (Exception)
            {
            }
        }

        #endregion Methods
    }
}
