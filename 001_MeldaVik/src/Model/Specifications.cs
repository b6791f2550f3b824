/*
 * A lazily created singleton holds fixed figure-type filters: linear shapes, lines and polylines,
 * points, block references, and DgmInputObjects, which is the union of all of these. Each filter
 * is a TypeSpecification that matches by exact runtime type. Callers take a filter from Instance
 * and call IsSatisfied on a figure.
 */
using MeldaVik.Interfaces;
using System;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Model
{
    public sealed class Specifications
    {
        /// <summary>
        /// Lazy&lt;T&gt; builds the instance on the first read of Instance and, in its default
        /// mode, builds it only once even under concurrent access.
        /// </summary>
        private static readonly Lazy<Specifications> Lazy = new Lazy<Specifications>(() => new Specifications());

        public static Specifications Instance => Lazy.Value;

        private Specifications()
        {
            LinearObjects = new TypeSpecification(
                typeof(vdLine),
                typeof(vdPolyline),
                typeof(vdArc),
                typeof(vdCircle),
                typeof(vdEllipse)
                );

            LineObjects = new TypeSpecification(
                typeof(vdLine),
                typeof(vdPolyline)
            );

            PointObjects = new TypeSpecification(
                typeof(vdPoint)
                );

            BlockRefObjects = new TypeSpecification(
                typeof(vdInsert)
                );

            // This filter lists seven types, the most any TypeSpecification constructor accepts.
            DgmInputObjects = new TypeSpecification(
                typeof(vdLine),
                typeof(vdPolyline),
                typeof(vdArc),
                typeof(vdCircle),
                typeof(vdEllipse),
                typeof(vdPoint),
                typeof(vdInsert)
            );
        }

        public TypeSpecification LinearObjects { get; }

        public TypeSpecification LineObjects { get; }

        public TypeSpecification PointObjects { get; }

        public TypeSpecification BlockRefObjects { get; }

        public TypeSpecification DgmInputObjects { get; }
    }
}
