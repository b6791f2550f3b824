/*
 * Point pairs for the distance and arrow tools. DistanceDefBase holds the start and end,
 * DistanceDef adds a callback taking seven doubles, and ArrowDef adds a label text.
 */
using System;
using VectorDraw.Geometry;

namespace MeldaVik.Model
{
    public class DistanceDefBase
    {
        public gPoint StartPoint;
        public gPoint EndPoint;
    }

    public class DistanceDef : DistanceDefBase
    {
        #region Fields

        /// <summary>
        /// Stored as given with no null check. Invoking it is left to the code that owns the
        /// definition.
        /// </summary>
        public Action<double, double, double, double, double, double, double>  UpdateDistances;

        #endregion Fields

        #region Constructors

        public DistanceDef(Action<double, double, double, double, double, double, double> updateDistances)
        {
            UpdateDistances = updateDistances;
        }

        #endregion Constructors
    }
    
    public class ArrowDef : DistanceDefBase
    {
        #region Fields

        public string Text;

        #endregion Fields

        #region Constructors

        public ArrowDef(string text)
        {
            Text = text;
        }

        #endregion Constructors
    }
}
