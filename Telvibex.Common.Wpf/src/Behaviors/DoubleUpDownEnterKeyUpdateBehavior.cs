/*
 * Declares a BaseTextInputBehavior for the Xceed DoubleUpDown control; it adds no members of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;
using Xceed.Wpf.Toolkit;

namespace Telvibex.Common.Wpf.Behaviors
{
    public class DoubleUpDownEnterKeyUpdateBehavior : BaseTextInputBehavior<DoubleUpDown>
    {
    }
}
