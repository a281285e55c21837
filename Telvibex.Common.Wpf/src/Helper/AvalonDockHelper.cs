/*
 * Static helpers for an AvalonDock layout tree: one collects the anchorables reachable from a
 * layout panel's children, the other detaches an anchorable and then removes the containers its
 * removal left empty. Collection walks a fixed depth and builds a new list on each call. Removal
 * climbs parent links from the anchorable's former parent and stops at the first container that
 * still has children, or at a LayoutPanel.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Controls;

namespace Telvibex.Common.Wpf.Helper
{
    public abstract class AvalonDockHelper
    {
        /// <summary>
        /// Children that are neither pane groups nor panes are ignored. Anchorables nested deeper
        /// than a group's grandchildren, or a pane inside such a grandchild, are not visited.
        /// </summary>
        public static IEnumerable<LayoutAnchorable> GetLayoutAnchorableList(ObservableCollection<ILayoutPanelElement> layoutPanelChildren)
        {
            List<LayoutAnchorable> Result = new List<LayoutAnchorable>();

            foreach (var child in layoutPanelChildren)
            {
                if (child is LayoutAnchorablePaneGroup LayoutAnchorablePaneGroupVar)
                {
                    // A group's children are panes, or nested groups; their own children are
                    // checked both as anchorables and as panes holding anchorables.
                    foreach (var childChild in LayoutAnchorablePaneGroupVar.Children)
                        foreach (var childChildChild in childChild.Children)
                            if (childChildChild is LayoutAnchorable LayoutAnchorableVar)
                                Result.Add(LayoutAnchorableVar);
                            else if (childChildChild is LayoutAnchorablePane LayoutAnchorablePaneVar)
                                foreach (var paneChild in LayoutAnchorablePaneVar.Children)
                                    if (paneChild is LayoutAnchorable LayoutAnchorable)
                                        Result.Add(LayoutAnchorable);
                }
                else
                {
                    if (child is LayoutAnchorablePane LayoutAnchorablePaneVar)
                        foreach (var LayoutAnchorableVar in LayoutAnchorablePaneVar.Children)
                            if (LayoutAnchorableVar is LayoutAnchorable LayoutAnchorable)
                                Result.Add(LayoutAnchorable);
                }
            }

            return Result;
        }

        /// <summary>
        /// Does nothing when the anchorable has no parent, for example when it is already detached.
        /// </summary>
        public static void RemoveAnchorableCompletely(LayoutAnchorable a)
        {
            // The parent is captured before removal, because after RemoveChild the anchorable no
            // longer points to it and pruning would have nowhere to start.
            var parent = a.Parent;
            if (parent == null) return;

            // Remove from AvalonDock first
            a.Content = null;
            parent.RemoveChild(a);

            // Clean up empty containers going up the tree
            PruneEmptyContainers(parent);
        }

        /// <summary>
        /// Example: anchorable → pane → pane group → LayoutPanel. Emptying the pane removes it from
        /// the group; the now empty group is removed from the panel; the panel is a LayoutPanel, so
        /// the loop ends there. An element without an ILayoutContainer parent also ends the loop.
        /// </summary>
        private static void PruneEmptyContainers(ILayoutElement element)
        {
            var current = element;
            while (current is ILayoutContainer container &&
                   !container.Children.Any() &&
                   current.Parent is ILayoutContainer parent &&
                   container is not LayoutPanel)
            {
                parent.RemoveChild(current);
                current = parent;
            }
        }
    }
}
