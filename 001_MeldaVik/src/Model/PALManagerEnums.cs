/*
 * Defines the attribute names that can be shown for objects and the default sets offered for
 * points and lines.
 */
using System.Collections.Generic;

namespace MeldaVik.Model
{
    public class PALManagerEnums
    {
        /// <summary>
        /// The member names matter because PALAttributeDef compares them with property names.
        /// Renaming a member breaks that lookup for any attribute without its own case.
        /// </summary>
        public enum Attributes
        {
            Number,
            X,
            Y,
            Z,
            Code,
            Description,
            Layername,
            Precision,
            WGS84,
            CreatedAt,
            LastChangedAt,
            Attachment,
            Closed,
            IsArea
        }

        /// <summary>
        /// Returns a new list on each access, so changing one result does not affect later calls.
        /// </summary>
        public static List<Attributes> PointAttributes => new()
        {
            Attributes.Number,
            Attributes.X,
            Attributes.Y,
            Attributes.Z,
            Attributes.Code,
            Attributes.Description,
            Attributes.Layername,
            Attributes.Precision,
            Attributes.CreatedAt,
            Attributes.LastChangedAt,
            Attributes.Attachment
        };

        public static List<Attributes> LineAttributes => new()
        {
            Attributes.Code,
            Attributes.Description,
            Attributes.Layername,
            Attributes.CreatedAt,
            Attributes.LastChangedAt,
            Attributes.Attachment,
            Attributes.Closed,
            Attributes.IsArea
        };
    }
}
