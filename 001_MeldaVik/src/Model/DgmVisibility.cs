/*
 * Pairs a terrain model name with whether it is shown. Both values stay settable.
 */
namespace MeldaVik.Model
{
    public class DgmVisibility
    {
        public DgmVisibility(string name, bool visibility)
        {
            Name = name;
            Visibility = visibility;
        }

        public string Name { get; set; }

        public bool Visibility { get; set; }
    }
}
