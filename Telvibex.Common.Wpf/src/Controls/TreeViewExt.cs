/*
 * A TreeView that keeps a SelectedTreeItem property in step with its selection, both ways, and can
 * expand all nodes or one given item. Top-level items that raise PropertyChanged are subscribed as
 * they are added, and a change on a leaf item selects it. Every lookup walks the visual tree
 * recursively and matches a container by reference against the item it was generated for. As a
 * result, only containers that currently exist in the visual tree can be found, expanded or
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Controls
{
	public class TreeViewExt : TreeView
	{
		/// <summary>
		/// Registered as attached properties, but the change callbacks cast the sender to
		/// TreeViewExt.
		/// </summary>
		public static readonly DependencyProperty ExpandAllProperty =
			DependencyProperty.RegisterAttached("ExpandAll", typeof(bool), typeof(TreeViewExt), new PropertyMetadata(false, ExpandAllChanged));
		public static readonly DependencyProperty ExpandedTreeItemProperty =
			DependencyProperty.RegisterAttached("ExpandedTreeItem", typeof(object), typeof(TreeViewExt), new PropertyMetadata(null, ExpandedTreeItemChanged));
		public static readonly DependencyProperty SelectedTreeItemProperty =
			DependencyProperty.RegisterAttached("SelectedTreeItem", typeof(object), typeof(TreeViewExt), new PropertyMetadata(null, SelectedTreeItemChanged));

		/// <summary>
		/// Kept because a Reset event carries no OldItems, so this list is the only way to unhook
		/// those handlers.
		/// </summary>
		private readonly List<INotifyPropertyChanged> subscribedItems = new List<INotifyPropertyChanged>();

		public TreeViewExt() : base()
		{
			this.SelectedItemChanged += CustomControlTreeView_SelectedItemChanged;
		}

		public bool ExpandAll { get => (bool)GetValue(ExpandAllProperty); set => SetValue(ExpandAllProperty, value); }
		public Object ExpandedTreeItem
		{
			get => GetValue(ExpandedTreeItemProperty);
			set => SetValue(ExpandedTreeItemProperty, value);
		}

		public Object SelectedTreeItem
		{
			get => GetValue(SelectedTreeItemProperty);
			set => SetValue(SelectedTreeItemProperty, value);
		}

		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				// Only NewItems[0] is subscribed and selected; other items in a multi-item Add
				// event are not.
				var o = e.NewItems?[0];
				if (o == null)
					return;

				if (typeof(INotifyPropertyChanged).IsAssignableFrom(o.GetType()))
				{
					(o as INotifyPropertyChanged).PropertyChanged += ItemObject_PropertyChanged;
					subscribedItems.Add(o as INotifyPropertyChanged);
				}

				// Any non-null expand argument, including false, makes SelectTreeViewItem call
				// ExpandSubtree on the match.
				SelectTreeViewItem(this, e.NewItems[0], true, true);
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
			{
				// A Replace unsubscribes the old item only; the new item is not subscribed.
				var o = e.OldItems?[0];
				if (o == null)
					return;

				if (typeof(INotifyPropertyChanged).IsAssignableFrom(o.GetType()))
				{
					(o as INotifyPropertyChanged).PropertyChanged -= ItemObject_PropertyChanged;
					subscribedItems.Remove(o as INotifyPropertyChanged);
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				foreach (var n in subscribedItems)
					n.PropertyChanged -= ItemObject_PropertyChanged;
				subscribedItems.Clear();
			}
		}

		protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonDown(e);
			// Selects the item under the mouse on a right click, so that item is selected before
			// any context menu opens.
			var treeViewItem = UIElements.FindParent<TreeViewItem>(e.MouseDevice.DirectlyOver as DependencyObject);
			if (treeViewItem != null)
				treeViewItem.IsSelected = true;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);

			var treeViewItemParent = Parent;
			if (treeViewItemParent == null || VisualTreeHelper.GetChildrenCount(treeViewItemParent) == 0)
				return;

			// The first visual child, usually the template root, is where the render-time
			// selection search starts.
			var ic = VisualTreeHelper.GetChild(this, 0);
			if (Items.Count == 0)
				return;

			var item = Items[0];
			if (item == null)
				return;

			// The first item is selected on render only while nothing is selected yet.
			if (SelectedItem == null)
				SelectTreeViewItem(ic, item, true);

			// Reapplied on each render, so containers created after an earlier expand pass are
			// reached too.
			if (this.ExpandAll)
			{
				ExpandAllNodes(this, true);
			}
		}

		private static void ExpandAllChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			(sender as TreeViewExt).ExpandAllNodes(sender as TreeViewExt, (bool)e.NewValue);
		}

		/// <summary>
		/// The new item is expanded and selected before the old one is collapsed. Only the matching
		/// node's IsExpanded changes, not its descendants.
		/// </summary>
		private static void ExpandedTreeItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			TreeViewExt tv = sender as TreeViewExt;
			if (e.NewValue != null)
			{
				tv.ExpandSubtree(tv, e.NewValue, true);
				tv.SelectTreeViewItem(tv, e.NewValue, true);
			}

			if (e.OldValue != null)
			{
				tv.ExpandSubtree(tv, e.OldValue, false);
			}
		}

		private static void SelectedTreeItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			(sender as TreeViewExt).SelectTreeViewItem(sender as TreeViewExt, e.NewValue, true);
		}

		private void CustomControlTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Setting this re-enters SelectedTreeItemChanged, which selects the same container
			// again and scrolls it into view.
			SelectedTreeItem = e.NewValue;
		}

		/// <summary>
		/// Sets IsExpanded on every TreeViewItem found below parent, including nested ones, through
		/// recursion over all visual children.
		/// </summary>
		private void ExpandAllNodes(DependencyObject parent, bool expand)
		{
			int count = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < count; i++)
			{
				var subParent = VisualTreeHelper.GetChild(parent, i);
				if (subParent is TreeViewItem)
				{
					(subParent as TreeViewItem).IsExpanded = expand;
				}

				this.ExpandAllNodes(subParent, expand);
			}
		}

		private TreeViewItem ExpandSubtree(DependencyObject dependencyObject, object o, bool expand)
		{
			var childCount = VisualTreeHelper.GetChildrenCount(dependencyObject);
			for (var i = 0; i < childCount; i++)
			{
				var child = VisualTreeHelper.GetChild(dependencyObject, i);
				if (child is TreeViewItem && ItemFromTreeViewItem(child) == o)
				{
					(child as TreeViewItem).IsExpanded = expand;
					return child as TreeViewItem;
				}
				this.ExpandSubtree(child, o, expand);
			}
			return null;
		}

		private TreeViewItem GetTreeViewItem(DependencyObject dependencyObject, object o)
		{
			var childCount = VisualTreeHelper.GetChildrenCount(dependencyObject);
			for (var i = 0; i < childCount; i++)
			{
				var child = VisualTreeHelper.GetChild(dependencyObject, i);
				if (child is TreeViewItem && ItemFromTreeViewItem(child) == o)
					return child as TreeViewItem;

				var item = this.GetTreeViewItem(child, o);
				if (item != null)
					return item;
			}

			return null;
		}

		private static object ItemFromTreeViewItem(DependencyObject container)
		{
			var owner = ItemsControl.ItemsControlFromItemContainer(container);
			// UnsetValue is returned when no owner is found, so the match never equals a real
			// item.
			return owner == null ? DependencyProperty.UnsetValue : owner.ItemContainerGenerator.ItemFromContainer(container);
		}

		/// <summary>
		/// Selects the changed item only when its container is found and has no child items.
		/// </summary>
		private void ItemObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(sender==null)
				return;

			var tvi = this.GetTreeViewItem(this, sender);
			if (tvi != null && !tvi.HasItems)
			{
				SelectTreeViewItem(this, sender, true);
			}
		}

		/// <summary>
		/// Depth-first search that sets IsSelected on the first match at a level and brings it into
		/// view. When expand is non-null, TreeViewItem.ExpandSubtree expands the container and all
		/// its descendants. Passing select as false clears the selection instead.
		/// </summary>
		private void SelectTreeViewItem(DependencyObject dependencyObject, object o, bool select, bool? expand = null)
		{
			var childCount = VisualTreeHelper.GetChildrenCount(dependencyObject);
			for (var i = 0; i < childCount; i++)
			{
				var child = VisualTreeHelper.GetChild(dependencyObject, i);
				if (child is TreeViewItem && ItemFromTreeViewItem(child) == o)
				{
					var tvi = child as TreeViewItem;

					tvi.IsSelected = select;
					tvi.BringIntoView();

					if (expand == null)
						break;

					tvi.ExpandSubtree();
					break;
				}
				this.SelectTreeViewItem(child, o, select, expand);
			}
		}
	}
}
