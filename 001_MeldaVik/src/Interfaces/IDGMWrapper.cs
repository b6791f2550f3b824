/*
 * Contract for one DGM held by a wrapper. It covers building and saving it from a DgmInfo; loading
 * it from the drawing, a file, a DXF polyface or a DG3 file; and exporting it. It also covers
 * editing triangles and nodes, contour lines, vertical offset and copy, point height and
 * containment queries, Boeschung creation from a polyline, and display as a mesh.
 */
using aldenor.DGM;
using aldenor.GEO;
using MeldaVik.Model;
using System.Collections.Generic;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;

namespace MeldaVik.Interfaces
{
    /// <summary>
    /// The read-only members describe the DGM this wrapper holds, and MelbeVik gives direct access to
    /// the underlying aldenor object.
    /// </summary>
    public interface IDGMWrapper
    {
        // Read-Only DGM Info
        string Name { get; }
        DgmInfo Info { get; }
        double MaxHeight { get; }
        double MinHeight { get; }
        bool HasContourlines { get; }
        List<gPoint> Nodes { get; }
        List<string> FoundPolyfaces { get; }
        Box BoundingBox { get; }

        // DGM object
        CL_melbeVik MelbeVik { get; }

        void CreateAndSaveDGM(DgmInfo dgmInfo, string saveDir);

        void RecreateDGM();

        List<DgmVisibility> FindDGMsInDrawing();

        bool CheckIfDgmExists(string name);

        /// <summary>
        /// The height comes back through the ref parameter, not the return value, which is a bool.
        /// </summary>
        bool FindInterpolationHeightOnAllDGMsForPoint(gPoint point, ref double height);

        bool LoadFromDrawing(string name);

        bool LoadFromFile(string filePath);

        bool LoadPolyfaceFromDxfFile(string filePath, string name);

        void CreateLoadedDgm(DgmInfo dgmInfo);

        bool ExportToFile(string path, string version);

        void FreezeAllLayers(bool on);

        void HighlightDgm(bool on);

        /// <summary>
        /// The caller supplies the three prompt strings, so the texts shown during the interaction
        /// live outside the implementation. RemoveTriangles adds an EDeleteTriangles mode to the
        /// same flags.
        /// </summary>
        bool ChangeTriangles(bool autoRedraw, bool noConfirmation, bool regenDGM, string prompt1, string prompt2, string prompt3);

        bool RemoveTriangles(bool autoRedraw, bool noConfirmation, bool regenDGM, EDeleteTriangles eDeleteTriangles, string prompt1, string prompt2, string prompt3);

        bool DeleteNode(gPoint node);

        /// <summary>
        /// Colors here and in DrawAsMesh and ChangeMeshColor are System.Drawing.Color values, not
        /// WPF brushes.
        /// </summary>
        void CreateContourLines(System.Drawing.Color color, double interval);

        void DeleteContourLines();

        void Offset(double verticalOffset);

        void CopyVertically(string dgmName, double verticalOffset);

        void ExtendDgm();

        /// <summary>
        /// Returns the vdHandle of the created object, the same handle type that IDraw.DeleteFigure
        /// and DeleteObject accept.
        /// </summary>
        vdHandle CreateBoeschungFromPolyline(PolyLine3D polyline, CL_melbeVik_BoeschParameter parameter);

        bool InterpolatePointHeight(Point3D point);

        bool PointWithinDGM(Point3D point);

        bool PointBelowDGM(Point3D point);

        List<Vertexes> FindLinesWithinDGM(vdPolyline polyline, int step);

        void AddPoints(List<Point3D> points);

        bool DeleteTrianglesOutOfPolygon(PolyLine3D polygon);

        bool LoadDG3(string filePath);

        void DrawDG3(string exLayer, string emLayer);

        void DrawAsMesh(System.Drawing.Color penColor, string layer, bool meterProgress);

        void ChangeMeshColor(System.Drawing.Color color);
    }
}
