using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Helper;

/// <summary>
/// All checks compare only the row and column a child starts in. A spanning child therefore counts
/// as present in its first cell only.
/// </summary>
public abstract class GridHelper
{
    /// <summary>
    /// Überprüft, ob die angrenzenden Zellen links und rechts einer Zelle (row und column) leer sind.
    /// </summary>
    public static bool AreAdjacentColumnsEmpty(Grid grid, int row, int column)
    {
        // The last column has no right neighbour, so it reports false rather than empty.
        if (column >= grid.ColumnDefinitions.Count - 1) {
            return false;
        }

        // The pair checked is the given column and the next one to its right.
        var leftCellEmpty = !grid.Children.OfType<UIElement>()
                                  .Any(e => Grid.GetRow(e) == row && Grid.GetColumn(e) == column);

        var rightCellEmpty = !grid.Children.OfType<UIElement>()
                                   .Any(e => Grid.GetRow(e) == row && Grid.GetColumn(e) == column + 1);

        return leftCellEmpty && rightCellEmpty;
    }

    /// <summary>
    /// Überprüft, ob eine Zelle vollständig leer ist.
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="row"></param>
    /// <param name="column"></param>
    /// <returns></returns>
    public static bool IsCellEmpty(Grid grid, int row, int column) => !grid.Children.OfType<UIElement>().Any(e => Grid.GetRow(e) == row && Grid.GetColumn(e) == column);

    /// <summary>
    /// Überprüft, ob eine ganze Reihe vollständig leer ist (alle Zellen in der Reihe sind leer).
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="row"></param>
    /// <returns></returns>
    public static bool IsRowEmpty(Grid grid, int row) => grid.Children.OfType<UIElement>().All(e => Grid.GetRow(e) != row);
}
