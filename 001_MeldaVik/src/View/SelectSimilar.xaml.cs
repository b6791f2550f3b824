/*
 * WPF user control whose constructor only builds its markup-declared content.
 */
using System.Windows.Controls;

namespace MeldaVik.View
{
    public partial class SelectSimilar : UserControl
    {
        public SelectSimilar()
        {
            InitializeComponent();
        }
    }
}
