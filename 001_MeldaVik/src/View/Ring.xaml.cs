using System.Windows.Controls;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for Ring.xaml
    /// </summary>
    public partial class Ring : UserControl
    {
        public Ring()
        {
            // Builds the XAML layout; keep this as the first statement.
            InitializeComponent();
        }
    }
}
