/*
 * Holds attribute lists for point labels, line labels, the object list and export, plus two
 * cleaning flags and a label height of 0.5. All four lists stay empty until SetDefault fills them.
 */
using System.Collections.Generic;
using static MeldaVik.Model.PALManagerEnums;

namespace MeldaVik.Model
{
    public class PALManagerSettings
    {
        public List<Attributes> PointAttributes { get; set; } = new List<Attributes>();
        public List<Attributes> LineAttributes { get; set; } = new List<Attributes>();
        public List<Attributes> ObjectListAttributes { get; set; } = new List<Attributes>();
        public List<Attributes> ExportAttributes { get; set; } = new List<Attributes>();
        public bool AutomaticCleaning { get; set; } = true;
        public bool RemoveIdenticalObjects { get; set; } = true;
        public double AttributesHeight { get; set; } = 0.5;

        /// <summary>
        /// Appends, so a second call duplicates entries. The point, object list and export lists
        /// each get Number, X, Y, Z, Code and Description, and the line list gets only Code and
        /// Description.
        /// </summary>
        public void SetDefault()
        {
            PointAttributes.AddRange(new[]
            {
                Attributes.Number,
                Attributes.X,
                Attributes.Y,
                Attributes.Z,
                Attributes.Code,
                Attributes.Description
            });

            LineAttributes.AddRange(new[]
            {
                Attributes.Code,
                Attributes.Description
            });

            ObjectListAttributes.AddRange(new[]
            {
                Attributes.Number,
                Attributes.X,
                Attributes.Y,
                Attributes.Z,
                Attributes.Code,
                Attributes.Description
            });

            ExportAttributes.AddRange(new[]
            {
                Attributes.Number,
                Attributes.X,
                Attributes.Y,
                Attributes.Z,
                Attributes.Code,
                Attributes.Description
            });
        }
    }
}
