using System.Windows.Controls;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for PALPointInfo.xaml
    /// </summary>
    public partial class PALPointInfo : UserControl
    {
        public PALPointInfo()
        {
            // Creates the XAML-declared children; code touching them must come later.
            InitializeComponent();
        }
    }
}
