/*
 * Code-behind for a user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace MeldaVik.View;

public partial class AddNewUCS : UserControl
{
    public AddNewUCS()
    {
        InitializeComponent();
    }
}
