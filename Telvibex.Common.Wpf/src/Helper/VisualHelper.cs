/*
 * Visual-tree search helpers. They find the nearest ancestor of a type, or the first descendant of
 * a type in depth-first order. A third helper looks for a focusable element other than a given
 * root.
 */
using System.Windows;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Helper;

public static class VisualHelper
{
    //vom child das nächste parent vom typ T holen
    public static T? FindParent<T>(DependencyObject child) where T : DependencyObject
    {
        // The search starts at the parent, so the child itself is never returned even if it is a
        // T.
        DependencyObject? parentObject = VisualTreeHelper.GetParent(child);

        while (parentObject is not null) {
            if (parentObject is T result)
                return result;

            parentObject = VisualTreeHelper.GetParent(parentObject);
        }

        return null;
    }
    //vom parent das erste child vom typ T holen
    public static T? FindVisualChild<T>(this DependencyObject parent) where T : DependencyObject
    {
        int childCount = VisualTreeHelper.GetChildrenCount(parent);

        for (int i = 0; i < childCount; i++) {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);

            if (child is T childTypeUi)
                return childTypeUi;

            T? subChild = FindVisualChild<T>(child);

            if (subChild is not null)
                return subChild;
        }
        return null;
    }


    /// <summary>
    /// Depth-first search in which the first focusable UIElement met at a level decides that level.
    /// Its result is true if that element is not root and false if it is root; later siblings at
    /// that level are skipped and the focusable element's own children are not searched. A false
    /// result from a deeper level lets the parent level continue with its next child.
    /// </summary>
    public static bool ContainsAnotherFocusableElement<TRoot>(DependencyObject root, DependencyObject? parent) where TRoot : DependencyObject
    {
        if (parent is null) {
            return false;
        }

        int childCount = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < childCount; i++) {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);
            if (child is UIElement element && element.Focusable) {

                return child != root;
            }

            if (ContainsAnotherFocusableElement<TRoot>(root, child)) {
                return true;
            }
        }
        return false;
    }

}
