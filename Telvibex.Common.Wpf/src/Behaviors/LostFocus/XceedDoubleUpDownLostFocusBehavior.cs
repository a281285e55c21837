/*
 * Reports a DoubleUpDown losing focus to OnAction, passing the source property name and data item
 * of the binding on its Text property, plus Value.
 */
using System;
using System.Windows;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;

namespace Telvibex.Common.Wpf.Behaviors.LostFocus
{
    public class XceedDoubleUpDownLostFocusBehavior : InputLostFocusBehavior<DoubleUpDown>
    {
        protected override void OnAttached()
        {
            try
            {
                if (AssociatedObject != null)
                {
                    base.OnAttached();
                    // Removing before adding keeps one subscription if OnAttached runs more than
                    // once on the same control.
                    AssociatedObject.LostFocus -= OnAssociatedObjectOnLostFocus;
                    AssociatedObject.LostFocus += OnAssociatedObjectOnLostFocus;
                }
            }
            catch (System.Exception e)
            {
            }
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.LostFocus -= OnAssociatedObjectOnLostFocus;
            }
            base.OnDetaching();
        }

        private void OnAssociatedObjectOnLostFocus(object sender, RoutedEventArgs e)
        {
            // Only a binding on InputBase.TextProperty counts, so a DoubleUpDown bound through its
            // Value property yields no expression here and the callback is not run.
            var expression = AssociatedObject.GetBindingExpression(InputBase.TextProperty);
            if (expression != null)
            {
                OnAction?.Invoke(expression.ResolvedSourcePropertyName, expression.DataItem, Value);
            }
        }
    }
}
