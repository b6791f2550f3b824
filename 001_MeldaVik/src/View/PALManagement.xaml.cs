using System.Windows.Controls;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for PALManagement.xaml
    /// </summary>
    public partial class PALManagement : UserControl
    {
        public PALManagement()
        {
            // Loads the XAML markup; removing this leaves the control empty.
            InitializeComponent();
        }
    }
}
