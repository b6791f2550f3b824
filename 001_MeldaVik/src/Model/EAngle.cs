namespace MeldaVik.Model
{
    /// <summary>
    /// Gibt an, welche Maßeinheit für Winkel gewählt wird.<br />
    /// Grad: Einheitenanzeige in Grad (°).<br />
    /// Gon: Einheitenanzeige in Gon.<br />
    /// Percentage: Einheitenanzeige als Prozentanzeige.<br />
    /// Ratio: Einheitenanzeige als Verhältnis, wobei die Basislänge gleich 1 ist.<br />
    /// ReverseRatio: Einheitenanzeige als Verhältnis, wobei die Höhe gleich 1 ist.
    /// </summary>
    public enum EAngle {
        /// <summary>
        /// The order of the members sets their integer values from 0 to 4; keep it if the values
        /// are stored.
        /// </summary>
        Grad,
        Gon,
        /// <summary>
        /// Percentage expresses the gradient, for example 1:2 is 50 percent.
        /// </summary>
        Percentage, 
        Ratio,
        ReverseRatio
    }
}
