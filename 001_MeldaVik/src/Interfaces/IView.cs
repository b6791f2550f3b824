using VectorDraw.Geometry;
using System.Collections.Generic;
using MeldaVik.Model;
using VectorDraw.Professional.vdObjects;

namespace MeldaVik.Interfaces
{
    /// <summary>
    /// Interface mit Methoden zur Ansicht des VD-Dokuments.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Read-only centre of the current view.
        /// </summary>
        gPoint ViewCenter{ get; }

        bool CubeVisible { get; set; }
        /// <summary>
        /// Name of the active user coordinate system.
        /// </summary>
        string ActualUCS { get; set; }

        bool RenderMode { get; set; }
        bool HatchVisible { get; set; }
        bool SelectionPreview { get; set; }

        #region Methoden
        /// <summary>
        /// Methode dreht den zentralen Kamerapunkt um einen gegebenen Winkel.
        /// </summary>
        /// <param name="axis">Achse, um die der Zentrumspunkt gedreht werden muss.</param>
        /// <param name="angle">Um welchen Winkel der Zentrumspunkt gedreht werden muss gegen den Uhrzeigersinn.</param>
        void RotateView(EAxis axis, double angle);

        /// <summary>
        /// Lets the user pan the view interactively.
        /// </summary>
        void GetUserPan();

        void View3D(string command);

        /// <summary>
        /// Methode zoomt auf bestimmte Grenzen des Zeichenbereichs.
        /// </summary>
        void ExtendedZoom();

        /// <summary>
        /// Zoom auf übergebene Box-Objekt
        /// </summary>
        /// <param name="box">zu zoomende Box.</param>
        /// <param name="minOffset">Mindestabstand zu den Rändern der Zeichenfläche.</param>
        /// <param name="relOffset">relative Befehlsabstand zu den Rändern der Zeichenfläche.</param>
        void ZoomToBoundingBox(Box box, double minOffset = 0, double relOffset = 0.05);

        /// <summary>
        /// Zoom auf die Grenzen gewisser IInfoObject-Objekte
        /// </summary>
        /// <param name="infoObjects">Objekte, auf deren Grenzen gezoomt wird.</param>
        /// <param name="minOffset">Mindestabstand zu den Rändern der Zeichenfläche.</param>
        /// <param name="relOffset">relative Befehlsabstand zu den Rändern der Zeichenfläche.</param>
        void ZoomToBoundingBox(List<IInfoObject> infoObjects, double minOffset = 0, double relOffset = 0.05);

        /// <summary>
        /// Handle overload; relOffset 0.05 adds a margin of 5 percent around the box, and minOffset
        /// sets a lower bound on that margin.
        /// </summary>
        void ZoomToBoundingBox(vdHandle handle, double minOffset = 0, double relOffset = 0.05);

        /// <summary>
        /// Methode zoomt so, dass die Objekte größer im Zeichenfenster werden.
        /// </summary>
        void ZoomPlus();

        /// <summary>
        /// Methode zoomt so, dass die Objekte kleiner im Zeichenfenster werden.
        /// </summary>
        void ZoomMinus();

        // UCS Creation Methods
        List<string> GetAllUCS();
        /// <summary>
        /// Defines a UCS by its origin and a second point.
        /// </summary>
        void AddNewUCS(string name, gPoint originPoint, gPoint secondPoint);
        /// <summary>
        /// The bool result reports whether a UCS with that name was deleted.
        /// </summary>
        bool DeleteUCS(string name);

        /// <summary>
        /// Register and Deregister calls come in pairs; call the deregister method before
        /// registering again.
        /// </summary>
        void RegisterOnArrow(ArrowDef arrowDef);

        void DeregisterOnArrow();

        /// <summary>
        /// Prompts the user for window points; the result can be passed to Crop.
        /// </summary>
        gPoints GetUserWindowPoints(string prompt);
        bool Crop(gPoints points);
        /// <summary>
        /// Returns a list of boxes; RegisterOnBoxes takes the same list type.
        /// </summary>
        List<Box> AnalyseDrawing();

        void RegisterOnBoxes(List<Box> boxes);
        void DeregisterOnBoxes();

        void RegisterOnPolygon(CropDef cropDef);

        void DeregisterOnPolygon();
        /// <summary>
        /// The bool result reports whether the active view was moved to the edge point.
        /// </summary>
        bool MoveActiveViewToEdge(gPoint edgePoint);
        #endregion
    }
}
