/*
 * Declares a BaseTextInputBehavior for TextBox that adds no members of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;

namespace Telvibex.Common.Wpf.Behaviors
{
    public class TextBoxEnterKeyUpdateBehavior : BaseTextInputBehavior<TextBox>
    {
        
    }
}
