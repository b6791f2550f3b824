using System.Collections.Generic;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Interfaces
{
    /// <summary>
    /// Interface for object snap control
    /// </summary>
    public interface IOsnapMode
    {
        /// <summary>
        /// Get or set OsnapTracking status
        /// </summary>
        bool OsnapTracking { get; set; }

        /// <summary>
        /// Get the list with active osnap modes
        /// </summary>
        /// <remarks>
        /// Write also the data
        /// </remarks>
        public List<string> OsnapModes { get; set; }

        /// <summary>
        /// Add the specific mode to active OSM list
        /// </summary>
        /// <param name="mode"></param>
        void AddOsnapMode(string mode);

        /// <summary>
        /// Remove the specific mode to active OSM list
        /// </summary>
        /// <param name="mode"></param>
        void RemoveOsnapMode(string mode);
    }
}
