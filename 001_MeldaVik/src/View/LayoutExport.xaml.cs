namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for LayoutExport.xaml
    /// </summary>
    public partial class LayoutExport
    {
        public LayoutExport()
        {
            // Builds the panel's element tree from its XAML; named elements are null before this
            // call.
            InitializeComponent();
        }
    }
}
