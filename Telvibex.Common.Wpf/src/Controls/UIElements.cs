using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Controls
{
	/// <summary>
	/// Visual tree search helpers; every search follows visual, not logical, children (FindParent
	/// leaves a content element through its logical parent).
	/// </summary>
	public abstract class UIElements
	{
		public static T FindParent<T>(DependencyObject child) where T : DependencyObject
		{
			// Starts at the parent, so the child itself is never returned even when it is a T. A
			// content element such as a Run is not in the visual tree; its logical parent is used.
			var parentObject = child is ContentElement ? LogicalTreeHelper.GetParent(child) : VisualTreeHelper.GetParent(child);

			if (parentObject == null)
				return null;

			T parent = parentObject as T;
			if (parent != null)
			{
				return parent;
			}
			else
			{
				return FindParent<T>(parentObject);
			}
		}

		/// <summary>
		/// Lazy depth-first search that yields a match before its own descendants.
		/// </summary>
		public static IEnumerable<T> FindVisualChilds<T>(DependencyObject depObj) where T : DependencyObject
		{
			if (depObj == null)
				yield break;

			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
			{
				DependencyObject ithChild = VisualTreeHelper.GetChild(depObj, i);
				if (ithChild is T t) yield return t;
				foreach (T childOfChild in FindVisualChilds<T>(ithChild)) yield return childOfChild;
			}
		}

		/// <summary>
		/// Unlike FindVisualChilds, the starting element itself is added when it is a T.
		/// </summary>
		public static void GetAllChildsOfDependencyObject<T>(DependencyObject frameworkElement, ref List<T> expanders) where T : DependencyObject
		{
			if (frameworkElement is T)
				expanders.Add(frameworkElement as T);

			var count = VisualTreeHelper.GetChildrenCount(frameworkElement);
			for (var i = 0; i < count; i++)
				GetAllChildsOfDependencyObject<T>(VisualTreeHelper.GetChild(frameworkElement, i), ref expanders);
		}
	}
}
