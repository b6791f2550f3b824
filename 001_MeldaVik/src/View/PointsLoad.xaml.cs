using System.Windows.Controls;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for PointsLoad.xaml
    /// </summary>
    public partial class PointsLoad : UserControl
    {
        public PointsLoad()
        {
            // Loads the XAML tree; named fields are unset before this call.
            InitializeComponent();
        }
    }
}
