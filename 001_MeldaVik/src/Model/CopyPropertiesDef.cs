/*
 * Describes copying layer, color and stroke from one figure to a selection.
 */
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;

#nullable enable
namespace MeldaVik.Model
{
    public class CopyPropertiesDef
    {
        public vdFigure? Figure;
        public vdSelection? Selection;

        /// <summary>
        /// Needs a source figure and at least one flag, and all flags start true. Selection is not
        /// part of this check.
        /// </summary>
        public bool CanApply => Figure is not null && (ApplyLayer || ApplyColor || ApplyStroke);

        public bool ApplyLayer     = true;
        public bool ApplyColor     = true;
        public bool ApplyStroke    = true;
    }
}
