namespace MeldaVik.Model
{
    /// <summary>
    /// Attribute, die man in dem automatischen Protokoll der Flächenberechnungen haben möchte.
    /// </summary>
    public enum MengenAttributes
    {
        /// <summary>
        /// Number and Quantity are extra fields that are not taken from an object.
        /// </summary>
        Number, // zur Nummerierung (zusätzliches Feld)
        Object,
        Layer,
        Quantity, // Für Anzahl (zusätzliches Feld)
        Length,
        Area,
        Color,
        LineType
    }
}
