using System.Windows.Controls;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for EllipseInfo.xaml
    /// </summary>
    public partial class EllipseInfo : UserControl
    {
        public EllipseInfo()
        {
            InitializeComponent();
        }
    }
}
