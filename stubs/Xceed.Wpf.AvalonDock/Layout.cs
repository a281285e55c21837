// Stand-in for Xceed.Wpf.AvalonDock.Layout (not served on NuGet): the layout tree (panel, pane
// groups, panes, anchorables) with parent links; a child added to a container gets the container
// as Parent, a removed one loses it. The docking manager that shows a layout is not part of it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public interface ILayoutElement
    {
        ILayoutContainer Parent { get; }
    }

    public interface ILayoutContainer : ILayoutElement
    {
        IEnumerable<ILayoutElement> Children { get; }

        void RemoveChild(ILayoutElement element);
    }

    public interface ILayoutPanelElement : ILayoutElement
    {
    }

    public interface ILayoutAnchorablePane : ILayoutPanelElement, ILayoutContainer
    {
    }

    public abstract class LayoutElement : ILayoutElement
    {
        public ILayoutContainer Parent { get; internal set; }
    }

    public abstract class LayoutGroup<T> : LayoutElement, ILayoutContainer where T : class, ILayoutElement
    {
        protected LayoutGroup()
        {
            Children.CollectionChanged += OnChildrenChanged;
        }

        public ObservableCollection<T> Children { get; } = new ObservableCollection<T>();

        IEnumerable<ILayoutElement> ILayoutContainer.Children => Children;

        public void RemoveChild(ILayoutElement element)
        {
            if (element is T child)
            {
                Children.Remove(child);
            }
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is LayoutElement child && child.Parent == this)
                    {
                        child.Parent = null;
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    // An element that already sits in another container only gets this container
                    // as Parent here and stays in the old container's Children, unlike AvalonDock,
                    // which first removes it from its old parent; AvalonDock also recomputes
                    // visibility and raises ChildrenCollectionChanged here, which this stub does
                    // not.
                    if (item is LayoutElement child)
                    {
                        child.Parent = this;
                    }
                }
            }
        }
    }

    public class LayoutPanel : LayoutGroup<ILayoutPanelElement>, ILayoutPanelElement
    {
    }

    public class LayoutAnchorablePaneGroup : LayoutGroup<ILayoutAnchorablePane>, ILayoutAnchorablePane
    {
    }

    public class LayoutAnchorablePane : LayoutGroup<LayoutAnchorable>, ILayoutAnchorablePane
    {
    }

    public class LayoutAnchorable : LayoutElement
    {
        public object Content { get; set; }
    }
}
