using System.Windows.Controls;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for Offset.xaml
    /// </summary>
    public partial class Offset : UserControl
    {
        /// <summary>
        /// Code-behind holds only construction; all other panel behaviour is defined outside this
        /// class.
        /// </summary>
        public Offset()
        {
            // Loads the XAML tree; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
