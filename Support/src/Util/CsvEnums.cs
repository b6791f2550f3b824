namespace obmeno.Util
{
    /// <summary>
    /// Field separator of a CSV/KOO point file.
    /// </summary>
    public enum eSeparatorChar
    {
        Komma,
        Leerzeichen,
        Semikolon,
        Tabulator
    }

    /// <summary>
    /// Row layout of a point file: number and coordinates (short), plus layer (long), or the PaL layout.
    /// </summary>
    public enum ePointDescription
    {
        PaL,
        koo_long,
        koo_short
    }

    /// <summary>
    /// How read data is taken: New replaces the present entries, Append adds to them.
    /// </summary>
    public enum eDateMode
    {
        New,
        Append
    }
}
