/*
 * Holds a fixed name and two flags, Points and Lines, which are false until set.
 */
namespace MeldaVik.Model
{
    public class PALPrintInfo
    {
        public PALPrintInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool Points { get; set; }

        public bool Lines { get; set; }

    }
}
