/*
 * Rebuilds a flow-document List from a bound collection whenever ItemsSource changes, giving each
 * element one paragraph item. The item text is read from the property named by DisplayMember and
 * turned into inlines by FormattedTextBehavior.CreateInlines.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Telvibex.Common.Wpf.Behaviors;

namespace Telvibex.Common.Wpf
{
  public class ListBindable : List
  {
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(ListBindable), new UIPropertyMetadata(null, CollectionChanged));

    public string DisplayMember { get; set; }

    public System.Collections.IEnumerable ItemsSource
    {
      get => (System.Collections.IEnumerable)GetValue(ItemsSourceProperty);
      set => SetValue(ItemsSourceProperty, value);
    }

    /// <summary>
    /// Runs only when ItemsSource changes, so DisplayMember must already be set; changing
    /// DisplayMember alone does not rebuild the list. Any exception ends the rebuild quietly and
    /// keeps the items added so far.
    /// </summary>
    private static void CollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d == null)
        return;
      try
      {
        if (!(d is ListBindable list))
          return;
        list.ListItems.Clear();
        var firstItem = GetFirstItem(list);
        if (firstItem == null)
          return;
        // The property is looked up once, on the first element's runtime type, and then read from
        // every element. A null or empty source, or an unknown DisplayMember, leaves the list
        // empty.
        var properties = firstItem.GetType().GetProperties().ToList();
        var index = properties.FindIndex(m => m.Name == list.DisplayMember);
        if (index == -1)
          return;
        foreach (var model in list.ItemsSource)
        {
          var descr = properties[index].GetValue(model)?.ToString();
          var listItemInlines = FormattedTextBehavior.CreateInlines(descr);
          var paragraph = new Paragraph();
          paragraph.Inlines.AddRange(listItemInlines);
          var listItem = new ListItem(paragraph);
          list.ListItems.Add(listItem);
        }
      }
      catch (Exception)
      {
      }
    }

    private static object GetFirstItem(ListBindable list)
    {
      try
      {
        // Reads only the first element. A null source, an empty one or a failing enumerator gives
        // null.
        var enumerator = list.ItemsSource?.GetEnumerator();
        if (enumerator?.MoveNext() != true)
          return null;
        return enumerator.Current;
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
