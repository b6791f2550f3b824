namespace MeldaVik.View
{
    /// <summary>
    /// Interaction logic for HelpTips.xaml
    /// </summary>
    public partial class HelpTips
    {
        public HelpTips()
        {
            // Loads the layout from the XAML; nothing else runs when the panel is created.
            InitializeComponent();
        }
    }
}
