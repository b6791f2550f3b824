namespace MeldaVik.Interfaces
{
    /// <summary>
    /// Interface, um Methoden durch die Strategie-Objekte von implementierenden Klassen austauschbar zu machen.
    /// </summary>
    public interface ISpecification<in T> where T : class
    {
        /// <summary>
        /// Returns true when the item qualifies; the parameter is contravariant, so a specification
        /// for a base type can serve a derived type.
        /// </summary>
        bool IsSatisfied(T item);
    }
}
