namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for LineInfo.xaml
    /// </summary>
    public partial class LineInfo
    {
        public LineInfo()
        {
            // Builds the panel's element tree from its XAML; named elements are null before this
            // call.
            InitializeComponent();
        }
    }
}
