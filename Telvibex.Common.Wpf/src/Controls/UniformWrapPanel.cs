using System.Windows;
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// A wrap panel whose children are measured once more against the width of the widest child.
    /// </summary>
    public class UniformWrapPanel : WrapPanel
    {
        protected override Size MeasureOverride(Size constraint)
        {
            // mx and my collect the largest desired width and height over all children.
            double mx = 0, my = 0;
            //Get the Max (Width, Height) of all elements
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(constraint);
                mx = System.Math.Max(mx, child.DesiredSize.Width);
                my = System.Math.Max(my, child.DesiredSize.Height);
            }
            // Set the same width for all as the width of the widest one
            foreach (UIElement child in InternalChildren)
            {
                // Second pass, keeping the available height and capping the width at the widest
                // child's.
                child.Measure(new Size(mx, constraint.Height));
            }
            SetCurrentValue(ItemWidthProperty, mx);

            return base.MeasureOverride(constraint);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return base.ArrangeOverride(finalSize);
        }
    }
}
