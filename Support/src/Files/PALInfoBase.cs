namespace OBMENO_Files.Model
{
    /// <summary>
    /// State of one points-and-lines set: its name, whether it is shown (a new set is), and whether it has
    /// been cleaned or merged from other sets.
    /// </summary>
    public class PALInfoBase
    {
        /// <summary>
        /// For reading a revision file back.
        /// </summary>
        public PALInfoBase()
        {
        }

        public PALInfoBase(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public bool Active { get; set; } = true;

        public bool Cleaned { get; set; }

        public bool Merged { get; set; }
    }
}
