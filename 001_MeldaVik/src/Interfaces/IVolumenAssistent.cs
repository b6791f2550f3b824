using MeldaVik.Model;
using System.Collections.Generic;
using VectorDraw.Geometry;

namespace MeldaVik.Interfaces
{
    /// <summary>
    /// Volume assistant that compares a planned DGM with an actual DGM, optionally inside a ring,
    /// and produces a PDF report.
    /// </summary>
    public interface IVolumenAssistent
    {
        #region Properties
        /// <summary>
        /// Name des angeschauten Projekts
        /// </summary>
        string Name { get; }
        /// <summary>
        /// DGM im geplanten Zustand, falls diese Auswahl getätigt wird.
        /// </summary>
        IDGMWrapper PlannedDGM { get; }
        /// <summary>
        /// DGM im Ist-Zustand, wenn diese Auswahl getätigt wird.
        /// </summary>
        IDGMWrapper ActualDGM {  get; }
        VolumenSettings VolumenSettings { get; }
        VolumenInfo Info { get; }
        VolumenLayers Layers { get; }
        /// <summary>
        /// True once SetRing has succeeded and DeleteRing has not been called since.
        /// </summary>
        bool RingDefined { get; }
        #endregion

        #region Methods


        void ChangeDGMVisibility(string name, bool on);

        List<DgmVisibility> GetAllDGMs();

        void GridZoom();
        bool SetRing(gPoints points);
        void DeleteRing();

        /// <summary>
        /// Takes the DGM names of the planned and the actual state.
        /// </summary>
        void CalculateVolumes(string plannedName, string actualName);
        /// <summary>
        /// Runs the calculation again with the DGMs used by the previous CalculateVolumes call.
        /// </summary>
        void RecalculateVolumes();

        void Clear();

        /// <summary>
        /// Create the protocol before calling CopyPDFProtocol.
        /// </summary>
        bool CreatePDFProtocol();
        bool CopyREB22Files(string dir);

        bool CopyPDFProtocol(string dir);
        #endregion
    }
}
