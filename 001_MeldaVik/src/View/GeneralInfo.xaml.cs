namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for GeneralInfo.xaml
    /// </summary>
    public partial class GeneralInfo
    {
        public GeneralInfo()
        {
            // Builds the panel's element tree from its XAML; named elements are null before this
            // call.
            InitializeComponent();
        }
    }
}
