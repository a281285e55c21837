/*
 * Value search tab: by property name and by property value ranges.
 */
using System.Windows.Controls;

namespace Telvibex.ProducerProducts.Wpf.Views.EigenschaftenUndWerte;

public partial class EigenschaftenUndWerteMainView : UserControl
{
    public EigenschaftenUndWerteMainView()
    {
        InitializeComponent();
    }
}
