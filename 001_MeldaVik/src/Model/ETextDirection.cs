namespace MeldaVik.Model
{
    /// <summary>
    /// Gibt Orientierung des Textes beim Zeichnen im Zeichenfenster im 3D-Ansicht an.
    /// </summary>
    public enum ETextDirection
    {
        /// <summary>
        /// Horizontal and Vertical are fixed orientations; Mouse and Line take the orientation from
        /// the mouse or from a line.
        /// </summary>
        Horizontal,
        Vertical,
        Mouse,
        Line 
    }
}
