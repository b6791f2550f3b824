namespace MeldaVik.Model
{
    public enum ETextAusrichtung 
    {
        /// <summary>
        /// Alignment values start at 1, so 0 is not a member.
        /// </summary>
        LINKS = 1, // Links
        RECHTS = 2, // Rechts
        ZENTRIERT = 3, // Zentriert
        ULINKS = 4, // Unten Links
        URECHTS = 5, // Unten Rechts
        UZENTRIERT = 6, // Unten Zentriert
        OLINKS = 7, // Oben Links
        ORECHTS = 8, // Oben Rechts
        OZENTRIERT = 9, // Oben Zentriert
        MITTIG = 10 // Mittig
    }
}
