/*
 * Code-behind whose constructor only builds the view declared in XAML.
 */
namespace MeldaVik.View
{
    public partial class LayerInfo
    {
        public LayerInfo()
        {
            // Loads the markup; without this call the declared elements never exist.
            InitializeComponent();
        }
    }
}
