/*
 * Filters a sequence of reference-type items with an ISpecification of the same type.
 */
using System.Collections.Generic;

namespace MeldaVik.Interfaces
{
    public interface IFilter<T> where T : class
    {
        IEnumerable<T> Filter(IEnumerable<T> items, ISpecification<T> spec);
    }
}
