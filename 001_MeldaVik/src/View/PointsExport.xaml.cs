using System.Windows.Controls;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for PointsExport.xaml
    /// </summary>
    public partial class PointsExport : UserControl
    {
        public PointsExport()
        {
            // Builds the markup-defined layout before any bindings can apply.
            InitializeComponent();
        }
    }
}
