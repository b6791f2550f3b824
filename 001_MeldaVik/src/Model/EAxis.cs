namespace MeldaVik.Model
{
    /// <summary>
    /// Gibt die Rotationsachse im 3D-Raum an.
    /// </summary>
    public enum EAxis
    {
        /// <summary>
        /// Rotation axis used by RotateView.
        /// </summary>
        X,
        Y,
        Z
    }
}
