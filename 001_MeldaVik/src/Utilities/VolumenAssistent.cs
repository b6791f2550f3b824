/*
 * Runs a volume comparison between a planned and an actual terrain model (DGM) drawn in a
 * VectorDraw document. CalculateVolumes loads both models by name, or builds a frame model from
 * the other model's outline when one name is empty, then freezes their layers and hands over to
 * RecalculateVolumes. RecalculateVolumes trims both models to the optional boundary ring, deletes
 * earlier results, runs the mass balance, and draws embankment and excavation faces, a grid and
 * per-cell values. The totals are stored in Info. CreatePDFProtocol writes a PDF and a DXF into
 * the temp directory under a timestamped Name, which the Copy methods read afterwards.
 */
using aldenor.GEO;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Serialize;

namespace MeldaVik.Utilities
{
    /// <summary>
    /// Keeps the two DGM wrappers, the boundary ring and the latest Info between calls, so later
    /// calls such as SetRing, RecalculateVolumes and the export methods work on what
    /// CalculateVolumes left behind.
    /// </summary>
    public class VolumenAssistent : IVolumenAssistent
    {
        private readonly vdDocument _vdDocument;
        /// <summary>
        /// Directory for the temporary model files, the REB22 files and the PDF and DXF output;
        /// CopyREB22Files and CopyPDFProtocol look for their sources here.
        /// </summary>
        private readonly string     _tempDir;
        //Abgrenzungslinie
        private PolyLine3D _ring;

        public VolumenAssistent(vdDocument vdDocument, string tempDir)
        {
            _vdDocument     = vdDocument;
            _tempDir        = tempDir;
            Info            = new VolumenInfo();
            Layers          = new VolumenLayers();
            VolumenSettings = new VolumenSettings();
        }

        public VolumenAssistent(vdDocument vdDocument, string tempDir, VolumenSettings volumenSettings) : this(vdDocument, tempDir)
        {
            VolumenSettings = volumenSettings;
        }

        /// <summary>
        /// Name der Volumenberechnung, setzt sich aus dem Datum zusammen.
        /// </summary>
        public string Name { get; private set; }

        public IDGMWrapper PlannedDGM { get; private set; }

        public IDGMWrapper ActualDGM { get; private set; }

        public VolumenSettings VolumenSettings { get; }

        public VolumenInfo Info { get; private set; }

        public VolumenLayers Layers { get; }

        /// <summary>
        /// A null ring means no boundary is set, so RecalculateVolumes keeps the full extent of
        /// both models.
        /// </summary>
        public bool RingDefined => _ring != null;

        /// <summary>
        /// Die Sichtbarkeit der Objekte auf dem Layer des DGMs wird auf <paramref name="on">ein</paramref> bzw. aus gesetzt.
        /// </summary>
        public void ChangeDGMVisibility(string name, bool on)
        {
            // A fresh wrapper is built on each call and is not kept, so this only changes layer
            // state in the drawing, not PlannedDGM or ActualDGM.
            IDGMWrapper dgmWrapper = new DGMWrapper(_vdDocument, _tempDir);
            dgmWrapper.LoadFromDrawing(name);
            // Freezing is the inverse of the flag: on=true unfreezes the model's layers and
            // on=false freezes them.
            dgmWrapper.FreezeAllLayers(!on);
            dgmWrapper.HighlightDgm(false);
        }

        /// <summary>
        /// Gibt alle DGMs in der Zeichnung mit ihrer Sichtbarkeit wieder.
        /// </summary>
        public List<DgmVisibility> GetAllDGMs()
        {
            var dgmWrapper = new DGMWrapper(_vdDocument, _tempDir);
            return dgmWrapper.FindDGMsInDrawing();
        }

        public void GridZoom()
        {
            Box box = new Box();
            // Collects the combined bounding box of every entity on the grid layer, so the zoom
            // window fits the grid drawn by the last calculation.
            foreach (vdFigure vdFigure in _vdDocument.ActiveLayOut.Entities)
            {
                if (vdFigure.Layer.Name == Layers.Grid)
                {
                    box.AddBox(vdFigure.BoundingBox);
                }
            }
            // Switches to the top view first, so the window corners taken from the box match what
            // is seen on screen.
            _vdDocument.CommandAction.View3D("VTOP");
            _vdDocument.CommandAction.Zoom("W", box.UpperLeft, box.LowerRight);
        }

        /// <summary>
        /// Legt die Abgrenzungslinie für die Volumenberechnung fest.
        /// </summary>
        public bool SetRing(gPoints points)
        {
            // Validation needs both models loaded, so a ring can only be set after
            // CalculateVolumes; otherwise nothing is stored and false is returned.
            bool valid = IsRingValid(points);

            if (!valid)
                return valid;

            // Highest z of the embankment and excavation faces currently drawn; it is
            // Double.MinValue when no such faces exist.
            double z = FindMaxZ();

            // Any earlier ring is replaced, not merged, and the new polyline is closed so the trim
            // in RecalculateVolumes treats it as an area.
            _ring = new PolyLine3D();
            foreach (gPoint point in points)
            {
                _ring.Add(VdTools.NewPoint3D(point));
                // The caller's point is changed in place here, after its vertex has been added to
                // the ring.
                point.z = z;
            }
            _ring.Closed = true;
            return valid;
        }

        /// <summary>
        /// Löscht die gesetzte Abgrenzungslinie aus dem Speicher.
        /// </summary>
        public void DeleteRing()
        {
            // Unfreezing here repeats what Clear does as well; afterwards models, results and Info
            // are all reset, not only the ring.
            PlannedDGM?.FreezeAllLayers(false);
            ActualDGM?.FreezeAllLayers(false);
            Clear();
        }

        /// <summary>
        /// Startet die Berechnung des Volumens im Plan.
        /// </summary>
        public void CalculateVolumes(string plannedName, string actualName)
        {
            // Makes sure the main layer exists, because ApplyVisibility looks it up by name and
            // makes it the active layer.
            VdTools.AddNewLayer(Layers.Main, _vdDocument);

            // When both names are given, both models are loaded from the drawing; when one is
            // empty, that model is built as a frame from the other model's boundary points.
            if (!string.IsNullOrEmpty(plannedName) && !string.IsNullOrEmpty(actualName)) //DGMs aus DGMWrapper generieren.
            {
                PlannedDGM = new DGMWrapper(_vdDocument, _tempDir);
                PlannedDGM.LoadFromDrawing(plannedName);
                ActualDGM = new DGMWrapper(_vdDocument, _tempDir);
                ActualDGM.LoadFromDrawing(actualName);
            }
            else if (string.IsNullOrEmpty(plannedName))         
            {
                ActualDGM = new DGMWrapper(_vdDocument, _tempDir);
                ActualDGM.LoadFromDrawing(actualName); //Ist-DGM aus DGMWrapper laden
                PlannedDGM = CreateDGMFromBorderEdge(ActualDGM); //Plan-DGM aus Ist-DGM mit Randkante erstellen.
            }
            else if (string.IsNullOrEmpty(actualName))
            {
                PlannedDGM = new DGMWrapper(_vdDocument, _tempDir);
                PlannedDGM.LoadFromDrawing(plannedName); //Plan-DGM aus DGMWrapper laden
                ActualDGM = CreateDGMFromBorderEdge(PlannedDGM); //Ist-DGM aus Plan-DGM mit Randkante erstellen.
            }

            PlannedDGM?.FreezeAllLayers(true); //DGMen erst ab jetzt ausblenden
            ActualDGM?.FreezeAllLayers(true); //sonst erhält man Outside-DGM-Fehler bei der Abgrenzung

            // From here on, SetRing followed by RecalculateVolumes can rerun the calculation
            // without loading the models again.
            RecalculateVolumes();
        }

        public void RecalculateVolumes()
        {
            // Turns on REB22 output, drawing of embankment and excavation faces, and the grid with
            // its drawing; text height comes from the settings.
            aldenor.DGM.CL_melbeVik_Parameter_Massen parameterVolume = new aldenor.DGM.CL_melbeVik_Parameter_Massen
            {
                m_bCreateREB22 = true,
                m_bDrawAufAbtrag = true,
                m_bDrawRaster = true,
                m_bMitRaster = true,
                m_dTextHoehe = VolumenSettings.TextHeight
            };

            //Entfernt die Dreiecke außerhalb der Abgrenzungslinie.
            if (RingDefined)
            {
                // This trims the loaded models themselves, so triangles outside the ring stay
                // removed for any later recalculation as well.
                PlannedDGM?.MelbeVik.DelTriangsOutOfPolygon(_ring);
                ActualDGM?.MelbeVik.DelTriangsOutOfPolygon(_ring);
            }

            // Old results are deleted before new ones are drawn, so repeated runs do not stack
            // faces, grid lines or texts on these layers.
            DeleteAllObjectsOnLayer(Layers.Exacavation);
            DeleteAllObjectsOnLayer(Layers.Embankment);
            DeleteAllObjectsOnLayer(Layers.Grid);

            // The grid is laid over the planned model with the resolution from the settings; the
            // same grid is used for the per-cell sums and the texts.
            parameterVolume.DefineDefaultGrid(PlannedDGM.MelbeVik, VolumenSettings.ResWidth, VolumenSettings.ResHeight);

            // The actual model goes in as the first DGM and the planned one as the second; this
            // method requires both to be set, for example by CalculateVolumes.
            CalculateVolumes(
                ActualDGM.MelbeVik,
                PlannedDGM.MelbeVik,
                parameterVolume,
                Layers.Exacavation,
                Layers.Embankment,
                Layers.Grid,
                out double summeAuftrag,
                out double summeAbtrag,
                out double grundflaecheAuftrag,
                out double grundflaecheAbtrag,
                out double oberflaecheAuftrag1,
                out double oberflaecheAbtrag1,
                out double oberflaecheAuftrag2,
                out double oberflaecheAbtrag2);

            // Total area is the base area of embankment plus the base area of excavation; for
            // example 120 and 80 give 200.
            Info.Area = grundflaecheAuftrag + grundflaecheAbtrag;

            Info.ExArea = grundflaecheAbtrag;
            Info.ExArea1 = oberflaecheAbtrag1;
            Info.ExArea2 = oberflaecheAbtrag2;
            Info.EmArea = grundflaecheAuftrag;
            Info.EmArea1 = oberflaecheAuftrag1;
            Info.EmArea2 = oberflaecheAuftrag2;
            Info.Embankment = summeAuftrag;
            Info.Excavation = summeAbtrag;
            // Shown as the settings say, also after they were changed.
            ApplyVisibility(VolumenSettings.ExEmDiff, VolumenSettings.RasterActive);
        }

        /// <summary>
        /// Entfernt alle Objekte der Volumenberechnung.
        /// </summary>
        public void Clear()
        {
            DeleteAllObjectsOnLayer(Layers.Exacavation);
            DeleteAllObjectsOnLayer(Layers.Embankment);
            DeleteAllObjectsOnLayer(Layers.Grid);
            DeleteAllObjectsOnLayer(Layers.TempDgm);
            PlannedDGM?.FreezeAllLayers(false);
            ActualDGM?.FreezeAllLayers(false);
            _ring = null;
            PlannedDGM = null;
            ActualDGM = null;
            Info = new VolumenInfo();
        }

        /// <summary>
        /// Exportiert das PDF-Protokoll und das zeichnungsobjekte DXF-File
        /// </summary>
        public bool CreatePDFProtocol()
        {
            // Opens an undo group, so the palette, freeze and mesh color changes made for the
            // snapshots can be undone together further down.
            _vdDocument.UndoHistory.StoreUndoGroup(true);

            _vdDocument.Palette.Background = Color.White;
            _vdDocument.Palette.Forground = Color.Black;

            //Aktuelle Ansicht merken, da nach dem Zoom zurückgesetzt werden muss.
            var currentView = new vdView(_vdDocument, "ActualView");
            _vdDocument.Views.AddItem(currentView);
            // The current model view is stored in the document's views, so it can be restored
            // after the snapshots zoom elsewhere.
            currentView.SetFromLayout(_vdDocument.Model);

            Box gridBox = new Box();
            foreach (vdFigure vFigure in _vdDocument.ActiveLayOut.Entities)
            {
                if (vFigure.Layer.Name == Layers.Grid)
                {
                    gridBox.AddBox(vFigure.BoundingBox);
                }
            }

            // The first image is a top view fitted to the grid layer's bounding box.
            Bitmap gridBitmap = VdTools.SaveView(_vdDocument, "VTOP", gridBox);

            // Everything except the main layer is frozen, then only the two models' layers are
            // thawed, so the second image shows the models alone.
            FreezeAllLayers();
            if (PlannedDGM != null) PlannedDGM.FreezeAllLayers(false);
            if (ActualDGM != null) ActualDGM.FreezeAllLayers(false);

            // Semi-transparent colors, alpha 100 of 255, tell the planned and the actual mesh
            // apart in the image.
            if (PlannedDGM != null) PlannedDGM.ChangeMeshColor(Color.FromArgb(100, 255, 165, 0));
            if (ActualDGM != null) ActualDGM.ChangeMeshColor(Color.FromArgb(100, 50, 205, 50));

            // The second image is taken from the VISW view and fitted to the planned model's
            // bounding box.
            Bitmap dgmBitmap = VdTools.SaveView(_vdDocument, "VISW", PlannedDGM?.BoundingBox);

            _vdDocument.Model.SetFromView(currentView);
            _vdDocument.UndoHistory.StoreUndoGroup(false);
            // Restores the view, then closes the undo group and undoes it, so the changes to
            // palette, layers and mesh colors are reverted before the export.
            _vdDocument.UndoHistory.Undo();

            // Name gets the current time down to the second; CopyPDFProtocol relies on this Name,
            // so it needs a prior successful call of this method.
            Name = "OBMENO_Volumen_" + $"{DateTime.Now:yyyy-MM-dd_HH-mm_ss}";
            var PDF = new VolumeCertPDF("Mengennachweis", Info, dgmBitmap, gridBitmap, VolumenSettings.ExEmDiff);
            PDF.GenerateDocument(Name, "-", "-", ActualDGM?.Name, PlannedDGM?.Name);
            PDF.SaveFile(Path.Combine(_tempDir, $"{Name}.pdf"));

            // The DXF export is set to the DXF2010 format; the result of the export is the return
            // value.
            _vdDocument.FileProperties.ExternalFileVersion = "DXF2010";
            return _vdDocument.ExportToFile(Path.Combine(_tempDir, $"{Name}.dxf"));
        }

        /// <summary>
        /// Kopiere REB22-Protokollarten in den angegebenen Ordner.
        /// </summary>
        public bool CopyREB22Files(string dir)
        {
            // The REB22 files are named after the planned model in the temp directory; copies get
            // a name with the current time and overwrite existing files.
            String name = Path.Combine(_tempDir, PlannedDGM.Name + ".REB22.dat");
            if (File.Exists(name))
            {
                File.Copy(name, Path.Combine(dir, $"OBMENO_Volumen_{PlannedDGM.Name}_{DateTime.Now:yyyy-MM-dd_HH-mm_ss}.dat"), true);
            }
            else
            {
                // Returns false at the first missing file; files copied before then remain in the
                // target directory.
                return false;
            }

            name = Path.Combine(_tempDir, PlannedDGM.Name + ".REB22.lst");
            if (File.Exists(name))
            {
                File.Copy(name, Path.Combine(dir, $"OBMENO_Volumen_{PlannedDGM.Name}_{DateTime.Now:yyyy-MM-dd_HH-mm_ss}.lst"), true);
            }
            else
            {
                return false;
            }

            name = Path.Combine(_tempDir, PlannedDGM.Name + ".REB22_Result.pdf");
            if (File.Exists(name))
            {
                File.Copy(name, Path.Combine(dir, $"OBMENO_Volumen_{PlannedDGM.Name}_{DateTime.Now:yyyy-MM-dd_HH-mm_ss}.pdf"), true);
            }
            else
            {
                return false;
            }

            return true;
        }

        public bool CopyPDFProtocol(string dir)
        {
            // Returns false if the PDF or the DXF is missing; the PDF may already be copied when
            // the DXF check fails.
            string file = Path.Combine(_tempDir, $"{Name}.pdf");
            if (!File.Exists(file))
            {
                return false;
            }
            File.Copy(file, Path.Combine(dir, $"{Name}.pdf"), true);

            file = Path.Combine(_tempDir, $"{Name}.dxf");
            if (!File.Exists(file))
            {
                return false;
            }
            File.Copy(file, Path.Combine(dir, $"{Name}.dxf"), true);

            // Both models are then exported as .dg1 files named after them; the planned model is
            // only exported if the actual export succeeded.
            bool result = ActualDGM.ExportToFile(Path.Combine(dir, ActualDGM.Name + ".dg1"), string.Empty);
            if (result)
            {
                result = PlannedDGM.ExportToFile(Path.Combine(dir, PlannedDGM.Name + ".dg1"), string.Empty);
            }
            return result;
        }

        /// <summary>
        /// Alle Zeichnungsobjekte auf einem Layers, bzw. welches der name von dem Layer <paramref name="name"/> bekommt per Referenz aus der Zeichnung löschen.
        /// </summary>
        private void DeleteAllObjectsOnLayer(string name)
        {
            VdTools.DeleteAllObjectsOnLayer(name, _vdDocument);
        }

        /// <summary>
        /// Erstellt ein temporäres DGM aus den Eigenschaften eines IST-DGMs in Rahmenform.
        /// </summary>
        /// <param name="actualDgm">DGMWrapper eines Ist-DGM.</param>
        private IDGMWrapper CreateDGMFromBorderEdge(IDGMWrapper actualDgm)
        {
            //Punktecontainer für die Grenzen des ActualDGMs
            gPoints actualGPoints = new gPoints();
            // Collects every point of the source model as a gPoint, so its outline boundary can be
            // taken.
            foreach (aldenor.DGM.CL_melbeVik_Punkt point in actualDgm.MelbeVik.Punkte.m_alPunkte)
            {
                actualGPoints.Add(VdTools.NewGPoint(point.Koordinaten));
            }

            //Umrandung des Ist-DGMs
            gPoints boundaryPoints = actualGPoints.GetOutlineBoundary();

            //Temporäres DGM mit den Rahmenpunkten aus des ActualDGM.
            IDGMWrapper wrapper = new DGMWrapper(_vdDocument, _tempDir);
            // Every boundary point except the last is added to the new temporary model.
            for (int i = 0; i < boundaryPoints.Count - 1; i++)
            {
                wrapper.MelbeVik.Punkte.AddNewPunkt(VdTools.NewPoint3D(boundaryPoints[i]), null, out _);
            }

            // Duplicate points are removed before triangulation.
            wrapper.MelbeVik.DelDoppeltePunkte();
            // The name is the temp layer name from its sixth character on; it also sets the point
            // file path in the temp directory.
            wrapper.Info.Name = Layers.TempDgm.Substring(5);
            wrapper.MelbeVik.FileName_Pkt = Path.Combine(_tempDir, wrapper.Info.Name);
            wrapper.Info.SetDefaultLayers();
            wrapper.MelbeVik.DoTriangulation(true);
            // The triangulated frame is drawn as a mesh in color index 7 on the wrapper's main
            // layer.
            wrapper.DrawAsMesh(VdTools.ColorIndexToSysColor(_vdDocument, 7), wrapper.Info.Layers.Main, true);
            return wrapper;
        }

        /// <summary>
        /// Überprüft, ob die Abgrenzungslinie innerhalb der DGMs liegt.
        /// </summary>
        private bool IsRingValid(gPoints points)
        {
            // No model loaded, or only one of them, gives false, so a ring always needs both
            // models.
            if (PlannedDGM == null && ActualDGM == null)
            {
                return false;
            }

            if (PlannedDGM != null && ActualDGM != null)
            {
                foreach (gPoint point in points)
                {
                    aldenor.GEO.Point3D point3D = VdTools.NewPoint3D(point);
                    // The tile index is reset to -1 before each lookup; every ring point must have
                    // a height in the actual model and in the planned model, otherwise the ring is
                    // rejected.
                    int kachel = -1;
                    if (!ActualDGM.MelbeVik.InterpolPktHoehe(point3D, ref kachel))
                    {
                        return false;
                    }
                    kachel = -1;
                    if (!PlannedDGM.MelbeVik.InterpolPktHoehe(point3D, ref kachel))
                    {
                        return false;
                    }
                }
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Setzt die Sichtbarkeit des Auf- und Abtragvolumen
        /// </summary>
        private void ApplyVisibility(bool? all, bool grid)
        {
            // The main layer is made active and switched on, so that layer is never left frozen by
            // this method.
            _vdDocument.ActiveLayer = _vdDocument.Layers.FindName(Layers.Main);
            _vdDocument.ActiveLayer.On = true;

            //on, on -> AB und AUF frei
            if (all == true)
            {
                VdTools.FreezeLayer(Layers.Embankment, _vdDocument, false);
                VdTools.FreezeLayer(Layers.Exacavation, _vdDocument, false);
            }
            //on, off -> AUF frei, AB frozen
            else if (all == null)
            {
                VdTools.FreezeLayer(Layers.Embankment, _vdDocument, false);
                VdTools.FreezeLayer(Layers.Exacavation, _vdDocument, true);
            }
            //off, on -> AUF frozen, AB frei
            else if (all == false)
            {
                VdTools.FreezeLayer(Layers.Embankment, _vdDocument, true);
                VdTools.FreezeLayer(Layers.Exacavation, _vdDocument, false);
            }
            // The grid layer is frozen when grid is false, independently of the tri-state choice
            // above.
            VdTools.FreezeLayer(Layers.Grid, _vdDocument, !grid);
        }

        /// <summary>
        /// Alle Layers bis auf den Hauptlayer werden gefroren.
        /// </summary>
        private void FreezeAllLayers()
        {
            _vdDocument.ActiveLayer = _vdDocument.Layers.FindName(Layers.Main);

            // Freezes every layer whose name differs from Layers.Main, the model layers included;
            // CreatePDFProtocol thaws the model layers again afterwards.
            foreach (vdLayer layer in _vdDocument.Layers)
            {
                if (layer.Name != Layers.Main)
                    layer.Frozen = true;
            }
        }

        /// <summary>
        /// Findet den Max Z Wert der DGMs
        /// </summary>
        private double FindMaxZ()
        {
            double max = Double.MinValue;

            // Only vd3DFace figures on the embankment or excavation layer that are not deleted are
            // used; all other figures are skipped.
            foreach (vdFigure figure in _vdDocument.ActiveLayOut.Entities)
            {
                if (figure.Deleted)
                    continue;

                if (figure.Layer.Name == Layers.Embankment || figure.Layer.Name == Layers.Exacavation)
                {
                    if (figure is vd3DFace f)
                    {
                        foreach (gPoint vertexPoint in f.VertexList)
                        {
                            if (vertexPoint.z > max)
                            {
                                max = vertexPoint.z;
                            }
                        }
                    }
                }
            }

            return max;
        }

        /// <summary>
        /// Berechnet ein Volumen
        /// </summary>
        private bool CalculateVolumes(
            aldenor.DGM.CL_melbeVik dgm1,
            aldenor.DGM.CL_melbeVik dgm2,
            aldenor.DGM.CL_melbeVik_Parameter_Massen parameter,
            string exLayer,
            string emLayer,
            string gridLayer,
            out double summeAuftrag,
            out double summeAbtrag,
            out double grundflaecheAuftrag,
            out double grundflaecheAbtrag,
            out double oberflaecheAuftrag1,
            out double oberflaecheAbtrag1,
            out double oberflaecheAuftrag2,
            out double oberflaecheAbtrag2)
        {
            aldenor.DGM.CL_melbeVik_AufAbtragRaster cl_AufAbtragRaster = null;

            // On failure false is returned before anything is drawn; the out values are whatever
            // Massenbilanz set.
            if (!dgm1.Massenbilanz(
                dgm2,
               parameter,
               ref cl_AufAbtragRaster,
               out summeAuftrag,
               out summeAbtrag,
               out grundflaecheAuftrag,
               out grundflaecheAbtrag,
               out oberflaecheAuftrag1,
               out oberflaecheAbtrag1,
               out oberflaecheAuftrag2,
               out oberflaecheAbtrag2))
            {
                return false;
            }

            // With the grid active, the totals from Massenbilanz are replaced by the sum over all
            // grid cells, Count_HY rows by Count_RX columns.
            if (parameter.m_bMitRaster)
            {
                summeAuftrag = 0;
                summeAbtrag = 0;

                for (int i = 0; i < parameter.m_clGridNet.Count_HY; i++)
                {
                    for (int j = 0; j < parameter.m_clGridNet.Count_RX; j++)
                    {
                        summeAuftrag += cl_AufAbtragRaster.Auftrag(j, i);
                        summeAbtrag += cl_AufAbtragRaster.Abtrag(j, i);
                    }
                }
            }

            if (parameter.m_bDrawAufAbtrag)
            {
                // Auf- und Abtragsbereiche als 3D-Flächen darstellen.
                IDGMWrapper pdgm = new DGMWrapper(_vdDocument, _tempDir);
                // The faces are drawn from the DG3 file next to the second model's point file;
                // when m_bCreateDG3 is off, that file is deleted once it has been read.
                bool loadResult = pdgm.LoadDG3(dgm2.FileName_Pkt);
                if (loadResult)
                {
                    pdgm.DrawDG3(exLayer, emLayer);
                }

                if (!parameter.m_bCreateDG3 && File.Exists(pdgm.MelbeVik.FileName_Dg3))
                    File.Delete(pdgm.MelbeVik.FileName_Dg3);
            }

            if (parameter.m_bMitRaster && parameter.m_bDrawRaster)
            {
                DrawFlatGridNet(
                    dgm1.BaseName,
                    parameter.m_clGridNet,
                    9041,
                    9042,
                    parameter.m_dTextHoehe,
                    gridLayer);

                // The text angle follows the grid's first row, from point (0,0) to (1,0), so
                // labels line up with a rotated grid.
                aldenor.GEO.Point3D p1 = parameter.m_clGridNet.PunktKoordinaten(0, 0);
                aldenor.GEO.Point3D p2 = parameter.m_clGridNet.PunktKoordinaten(1, 0);

                double dAngle = Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);

                System.Drawing.Color clColorAuf = System.Drawing.Color.Green;
                System.Drawing.Color clColorAb = System.Drawing.Color.Red;
                // In render mode, with faces drawn, darker colors are used for the texts.
                if (_vdDocument.RenderMode == VectorDraw.Render.vdRender.Mode.Render && parameter.m_bDrawAufAbtrag)
                {
                    clColorAuf = System.Drawing.Color.DarkGreen;
                    clColorAb = System.Drawing.Color.DarkRed;
                }

                for (int i = 0; i < parameter.m_clGridNet.Count_HY; i++)
                {
                    for (int j = 0; j < parameter.m_clGridNet.Count_RX; j++)
                    {
                        // Text in den Zwischenzellen zentrieren

                        aldenor.GEO.Point3D pTextAuf = parameter.m_clGridNet.PunktKoordinaten(j, i + 1); 
                        aldenor.GEO.Point3D pTextAb = parameter.m_clGridNet.PunktKoordinaten(j, i); 

                        // Both anchors are moved toward each other by half the text height along
                        // the cell edge; for example an edge of (0,10) with Step_HY 10 and height
                        // 0.5 moves each anchor by 0.25 in y.
                        double dDXTry = (pTextAuf.X - pTextAb.X) / parameter.m_clGridNet.Step_RX *
                            parameter.m_dTextHoehe / 2.0;
                        double dDYTry = (pTextAuf.Y - pTextAb.Y) / parameter.m_clGridNet.Step_HY *
                            parameter.m_dTextHoehe / 2.0;
                        pTextAuf.X -= dDXTry;
                        pTextAuf.Y -= dDYTry;
                        pTextAb.X += dDXTry;
                        pTextAb.Y += dDYTry;

                        // Values are rounded to three decimals; a cell whose rounded value is 0
                        // gets no text.
                        double dAbd = Math.Round(cl_AufAbtragRaster.Auftrag(j, i), 3);
                        double dAbt = Math.Round(cl_AufAbtragRaster.Abtrag(j, i), 3);

                        if (dAbd != 0)
                        {
                            // Invariant culture with F3 always gives a decimal point, for example
                            // " 12.346" for 12.3456.
                            String csText = string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0:F3}", dAbd);

                            VdTools.CreateMText(
                                _vdDocument,
                                pTextAuf,
                                csText,
                                Model.ETextAusrichtung.OLINKS,
                                parameter.m_dTextHoehe,
                                dAngle,
                                "",
                                gridLayer,
                                clColorAuf,
                                new XData("GETEC_DGM_AACHEN_VDRAW", dgm1.BaseName, 9042));
                        }

                        if (dAbt != 0)
                        {
                            String csText = string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0:F3}", dAbt);

                            VdTools.CreateMText(
                                _vdDocument,
                                pTextAb,
                                csText,
                                Model.ETextAusrichtung.ULINKS,
                                parameter.m_dTextHoehe,
                                dAngle,
                                "",
                                gridLayer,
                                clColorAb,
                                new XData("GETEC_DGM_AACHEN_VDRAW", dgm1.BaseName, 9042));
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Zeichnet ein 2D-Grid
        /// </summary>
        private void DrawFlatGridNet(
            string baseName,
            aldenor.GEO.aldenorGridNet gridNet,
            int gridId,
            int textId,
            double textHeight,
            string layer)
        {
            // XData is only attached when the id is greater than 0; otherwise the lines are drawn
            // without it.
            XData xData_Grid = null;
            if (gridId > 0)
            {
                xData_Grid = new XData("GETEC_DGM_AACHEN_VDRAW", baseName, gridId);
            }

            // Count_HY+1 lines run along the rows and Count_RX+1 lines along the columns; for
            // example a grid of 3 by 2 cells gets 3 plus 4 lines.
            for (int i = 0; i <= gridNet.Count_HY; i++)
            {
                VdTools.CreatePolyline3D(
                    _vdDocument,
                    gridNet.PunktKoordinaten(0, i),
                    gridNet.PunktKoordinaten(gridNet.Count_RX, i),
                    layer,
                    256, "ByLayer", 1.0,
                    xData_Grid);
            }
            for (int i = 0; i <= gridNet.Count_RX; i++)
            {
                VdTools.CreatePolyline3D(
                    _vdDocument,
                    gridNet.PunktKoordinaten(i, 0),
                    gridNet.PunktKoordinaten(i, gridNet.Count_HY),
                    layer, 256, "ByLayer", 1.0, xData_Grid);
            }

            // With a text height of 0 or less, no cell labels are drawn.
            if (textHeight <= 0)
                return;

            aldenor.GEO.Point3D p1 = gridNet.PunktKoordinaten(0, 0);
            aldenor.GEO.Point3D p2 = gridNet.PunktKoordinaten(1, 0);

            double dAngle = Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);

            XData xData_Text = null;
            if (textId > 0)
            {
                xData_Text = new XData("GETEC_DGM_AACHEN_VDRAW", baseName, textId);
            }

            for (int i = 0; i < gridNet.Count_HY; i++)
            {
                for (int j = 0; j < gridNet.Count_RX; j++)
                {
                    // Mittelpunkt der Zelle suchen
                    aldenor.GEO.Point3D p = gridNet.PunktKoordinaten(j, i);
                    // The center of the cell is the midpoint of its opposite corners (j,i) and
                    // (j+1,i+1); the label is column/row counted from 1, for example "1/2" for
                    // j=0, i=1.
                    aldenor.GEO.Point3D p3 = gridNet.PunktKoordinaten(j + 1, i + 1);
                    p.X = 0.5 * (p.X + p3.X);
                    p.Y = 0.5 * (p.Y + p3.Y);

                    String csText = $"{j + 1}/{i + 1}";

                    VdTools.CreateMText(
                        _vdDocument,
                        p,
                        csText,
                        Model.ETextAusrichtung.ZENTRIERT,
                        textHeight,
                        dAngle,
                        "",
                        layer,
                        6,
                        xData_Text);
                }
            }
        }
    }
}
