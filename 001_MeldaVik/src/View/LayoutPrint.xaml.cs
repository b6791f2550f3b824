namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for LayoutPrint.xaml
    /// </summary>
    public partial class LayoutPrint
    {
        public LayoutPrint()
        {
            // Loads the layout from the XAML; nothing else runs when the panel is created.
            InitializeComponent();
        }
    }
}
