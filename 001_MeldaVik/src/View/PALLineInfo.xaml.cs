using System.Windows.Controls;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for PALLineInfo.xaml
    /// </summary>
    public partial class PALLineInfo : UserControl
    {
        public PALLineInfo()
        {
            // Builds the panel from its XAML; must precede any named-element access.
            InitializeComponent();
        }
    }
}
