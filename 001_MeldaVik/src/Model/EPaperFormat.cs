namespace MeldaVik.Model
{
    // ACHTUNG: Das Papierformat des Protokolls muss dasselbe gesetzt sein, da Programm sonst abstürzt
    /// <summary>
    /// Papierformat DIN-A
    /// </summary>
    public enum EPaperFormat
    {
        /// <summary>
        /// A0 is 0 and A4 is 4; changing the order changes the stored values.
        /// </summary>
        A0,
        A1, 
        A2,
        A3,
        A4,
        A5
    }
}
