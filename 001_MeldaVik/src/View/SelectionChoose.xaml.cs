/*
 * WPF user control; its constructor just loads the markup-defined layout.
 */
using System.Windows.Controls;

namespace MeldaVik.View
{
    public partial class SelectionChoose : UserControl
    {
        public SelectionChoose()
        {
            InitializeComponent();
        }
    }
}
