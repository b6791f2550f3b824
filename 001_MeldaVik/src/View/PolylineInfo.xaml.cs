using System.Windows.Controls;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for PolylineInfo.xaml
    /// </summary>
    public partial class PolylineInfo : UserControl
    {
        public PolylineInfo()
        {
            // Instantiates the XAML content; without it nothing renders.
            InitializeComponent();
        }
    }
}
