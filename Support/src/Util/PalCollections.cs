namespace obmeno.PalCollections
{
    /// <summary>
    /// Decimal separator of a CSV/KOO point file.
    /// </summary>
    public enum eDezimalChar
    {
        Komma,
        Punkt
    }
}
