/*
 * Reports a TextBox losing focus to OnAction, passing the source property name its Text binding
 * resolves to, the binding's data item, and Value.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Behaviors.LostFocus
{
    public class TextBoxLostFocusBehavior : InputLostFocusBehavior<System.Windows.Controls.TextBox>
    {
        protected override void OnAttached()
        {
            try
            {
                if (AssociatedObject != null)
                {
                    base.OnAttached();
                    // Removing before adding keeps a single subscription if OnAttached runs more
                    // than once for the same control.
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
            // Only a binding on Text is looked at; a TextBox whose Text is not bound never runs
            // the callback.
            var expression = AssociatedObject.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (expression != null)
            {
                OnAction?.Invoke(expression?.ResolvedSourcePropertyName, expression?.DataItem, Value);
            }
        }
    }
}
