namespace MeldaVik.Model
{
    /// <summary>
    /// Vordefinierte Auswahl an Objektklassen
    /// </summary>
    public enum DropSelection
    {
        /// <summary>
        /// Selection of the whole document, of DGMs, or of points.
        /// </summary>
        Document, 
        DGM,
        Points
    }
}
