/*
 * Helper routines on a VectorDraw document: find or reorder the most recently added entity,
 * reorder given figures, look up the grip selection of the active layout, and set up and tear down
 * a vertical section view. The last-entity methods share one pattern: a temporary selection named
 * "LastObject" is filled with SelectingMode.Last, read, then emptied and removed from the
 * document. CreateVerticalView saves the current view into a CL_VdView, sets a view matrix, places
 * two named section clips through ClipView and zooms. QuitVerticalView restores that saved view
 * and deletes both clips. The private InterpoliereHoehe overloads write a height into the Z of a
 * Point3D in place.
 */
#nullable enable
using System;
using System.Collections.Generic;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Render;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using aldenor.GEO;

namespace aldenor.VDRAW
{
    public partial class CL_aldenorVDRAW
    {
        /// <summary>
        /// Returns the handle of the entity the Last selecting mode picks, or null when the
        /// selection comes back empty; the temporary selection is removed on both paths.
        /// </summary>
        public static VectorDraw.Professional.vdObjects.vdHandle HandleOfLastEntity(vdDocument clVdDocument)
        {
            gPoints pts = null;
            vdSelection sel = clVdDocument.Selections.Add("LastObject");
            VectorDraw.Professional.vdObjects.vdHandle handle = null;

            sel.Select(RenderSelect.SelectingMode.Last, pts);

            if (sel.Count > 0)
            {
                handle = sel[0].Handle;
            }

            // Emptying and then removing the set leaves the document's Selections as it was before
            // the call.
            sel.RemoveAll();
            clVdDocument.Selections.RemoveItem(sel);

            return handle;
        }
        /// <summary>
        /// The grip set name is "VDGRIPSET_" plus the active layout handle, with the active
        /// viewport handle appended directly when one exists; the method returns whatever FindName
        /// yields for that name.
        /// </summary>
        public static vdSelection GetActualSelectionSet(vdDocument clVdDocument)
        {
            string name = "VDGRIPSET_" + clVdDocument.ActiveLayOut.Handle.ToStringValue();
            if (clVdDocument.ActiveLayOut.ActiveViewPort != null)
            {
                name +=  clVdDocument.ActiveLayOut.ActiveViewPort.Handle.ToStringValue();
            }
            return clVdDocument.ActiveLayOut.Document.Selections.FindName(name);
        }

        /// <summary>
        /// Works like HandleOfLastEntity but passes the picked object to ChangeOrder instead of
        /// returning its handle.
        /// </summary>
        public static void ChangeDrawOrderOfLastEntity(vdDocument clVdDocument, bool bToBack)
        {
            gPoints pts = null;
            vdSelection sel = clVdDocument.Selections.Add("LastObject");

            sel.Select(RenderSelect.SelectingMode.Last, pts);

            if (sel.Count > 0)
            {
                // The model's draw order is changed only when something was selected;
                // otherwise nothing changes.
                clVdDocument.Model.Entities.ChangeOrder(sel[0], bToBack);
            }

            sel.RemoveAll();
            clVdDocument.Selections.RemoveItem(sel);
        }

        /// <summary>
        /// The explicit cast raises InvalidCastException if FindFromHandle returns an object that
        /// is not a vdFigure.
        /// </summary>
        public static void ChangeDrawOrder(vdDocument clVdDocument, VectorDraw.Professional.vdObjects.vdHandle clVdHandle, bool bToBack)
        {
            VectorDraw.Professional.vdPrimaries.vdFigure clVdFigure;

            clVdFigure = (VectorDraw.Professional.vdPrimaries.vdFigure)clVdDocument.FindFromHandle(clVdHandle, typeof(VectorDraw.Professional.vdPrimaries.vdFigure));
            clVdDocument.Model.Entities.ChangeOrder(clVdFigure, bToBack);
        }

        public static void ChangeDrawOrder(vdDocument clVdDocument, VectorDraw.Professional.vdPrimaries.vdFigure clVdFigure, bool bToBack)
        {
            clVdDocument.Model.Entities.ChangeOrder(clVdFigure, bToBack);
        }

        /// <summary>
        /// Applies ChangeOrder to every figure in the selection, one by one, with the same
        /// direction flag; an empty selection changes nothing.
        /// </summary>
        public static void ChangeDrawOrder(vdDocument clVdDocument, VectorDraw.Professional.vdCollections.vdSelection clVdSelection, bool bToBack)
        {
            foreach (VectorDraw.Professional.vdPrimaries.vdFigure clVdFigure in clVdSelection)
            {
                clVdDocument.Model.Entities.ChangeOrder(clVdFigure, bToBack);
            }
        }

        /// <summary>
        /// Places two section clips on a line through the base point at angle dRotation in the XY
        /// plane: the front clip dDistanceFront along that direction, the back clip dDistanceBack
        /// against it, both at the base point's Z. Existing clips with the same names are reused,
        /// so repeated calls move them instead of adding more.
        /// </summary>
        internal static void ClipView(vdDocument clVdDocument, aldenor.GEO.Point3D clBasepoint, double dRotation, double dDistanceFront, double dDistanceBack)
        {
            gPoint clP1 = new gPoint();
            gPoint clP2 = new gPoint();
            Vector clNormalVec = new Vector();
            Vector clNormalVec2 = new Vector();

            clP1 = new gPoint(clBasepoint.X, clBasepoint.Y, clBasepoint.Z);
            // Example: base (100, 200, 5), dRotation π/2 and dDistanceFront 3 give a front origin
            // of about (100, 203, 5).
            clP2 = new gPoint(clBasepoint.X + dDistanceFront * System.Math.Cos(dRotation), clBasepoint.Y + dDistanceFront * System.Math.Sin(dRotation), clBasepoint.Z);
            clNormalVec.CalculateFrom2Points(clP2, clP1);

            // ClipBox erzeugen für vordere Ansicht
            vdSectionClip clClip = clVdDocument.Model.Sections.FindName("aldenorVerticalViewFRONT");

            if (clClip == null)
            {
                clClip = clVdDocument.Model.Sections.Add("aldenorVerticalViewFRONT");
            }

            clClip.OriginPoint = clP2;
            clClip.Direction = clNormalVec;

            clClip.Enable = true;

            // With the same base point and angle, dDistanceBack 2 puts the back origin at about
            // (100, 198, 5); a negative value puts it on the front side.
            clP2 = new gPoint(clBasepoint.X - dDistanceBack * System.Math.Cos(dRotation), clBasepoint.Y - dDistanceBack * System.Math.Sin(dRotation), clBasepoint.Z);
            // Swapping the argument order when dDistanceBack is not positive keeps the back normal
            // pointing the same way along the rotation direction whatever the sign, and opposite
            // to the front normal when dDistanceFront is positive.
            if (dDistanceBack > 0)
            {
                clNormalVec2.CalculateFrom2Points(clP2, clP1);
            }
            else
            {
                clNormalVec2.CalculateFrom2Points(clP1, clP2);
            }

            // ClipBox erzeugen für hintere Ansicht
            vdSectionClip clClip2 = clVdDocument.Model.Sections.FindName("aldenorVerticalViewBACK");

            if (clClip2 == null)
            {
                clClip2 = clVdDocument.Model.Sections.Add("aldenorVerticalViewBACK");
            }

            clClip2.OriginPoint = clP2;
            clClip2.Direction = clNormalVec2;
            clClip2.Enable = true;
        }

        /// <summary>
        /// es muss zuerst eine Ansichtmatrix gesetzt werden, damit die Koordinaten World sind.
        /// </summary>
        public static void CreateVerticalView(vdDocument clVdDocument, aldenor.GEO.Point3D clStartPunkt, aldenor.GEO.Point3D clEndPunkt, double dDistanceFront, double dDistanceBack, out CL_VdView clOldView)
        {
            gPoint clCenterStart;
            gPoint clCenterEnd;
            gPoint clAnsichtsPunkt = new gPoint();
            gPoint clBlickRichtungsPunkt = new gPoint();
            gPoint clHoehenPunkt = new gPoint();

            // clOldView is filled before anything else changes, so QuitVerticalView can later
            // restore the view that was active on entry.
            clOldView = new CL_VdView();
            // aktuelle Ansicht sichern
            clOldView.GetActiveLayOut(clVdDocument, "aldenorVerticalView_PreviousView");

            // The bearing from start to end is converted so the following Cos and Sin calls can
            // use it as a radian angle in the XY plane.
            double dRichtung = aldenor.GEO.aldenorGeo.Richtungswinkel(clStartPunkt, clEndPunkt);
            dRichtung = aldenor.GEO.aldenorGeo.RichtWklGon2MathCCRad(dRichtung);

            clAnsichtsPunkt.SetValue(clStartPunkt.X, clStartPunkt.Y, clStartPunkt.Z);
            // The offset of 10 only fixes a direction; the two vectors built from these points are
            // a horizontal one along the start-to-end bearing and a vertical one up the Z axis.
            clBlickRichtungsPunkt.SetValue(clStartPunkt.X + 10 * System.Math.Cos(dRichtung), clStartPunkt.Y + 10 * System.Math.Sin(dRichtung), clStartPunkt.Z);
            clHoehenPunkt.SetValue(clStartPunkt.X, clStartPunkt.Y, clStartPunkt.Z + 10);

            // Die neu Ansichtsmatrix
            clVdDocument.World2ViewMatrix.SetFrom(clAnsichtsPunkt, new Vector(clAnsichtsPunkt, clBlickRichtungsPunkt), new Vector(clAnsichtsPunkt, clHoehenPunkt));

            // Turning by a quarter circle makes the clip planes sit beside the start-to-end line
            // rather than along it; one subtraction brings a result just above 2π back into range.
            dRichtung += System.Math.PI * 0.5;
            if (dRichtung > 2 * (System.Math.PI))
            {
                dRichtung -= (2 * (System.Math.PI));
            }
            // Section-Clipping zuschalten
            ClipView(clVdDocument, clStartPunkt, dRichtung, dDistanceFront, dDistanceBack);

            // die Ansicht richtig zoomen.
            double dMinZ;
            double dMaxZ;
            dMinZ = System.Math.Min(clStartPunkt.Z, clEndPunkt.Z);
            dMaxZ = System.Math.Max(clStartPunkt.Z, clEndPunkt.Z);
            // When the picked Z values match, the model's bounding box supplies the height range.
            // If the model is flat as well, the range is padded by a third of the 2D span: start
            // (0,0,5), end (30,40,5), flat model at Z 5 gives distance 50 and a Z range of about
            // -11.67 to 21.67.
            if (dMaxZ == dMinZ)
            {
                // Die Z - Koordinaten müssen überstimmen
                // Box einmal alle Koordinaten holen!!!

                Box clBox = clVdDocument.Model.Entities.GetBoundingBox(false, false);
                dMinZ = clBox.ZMin;
                dMaxZ = clBox.ZMax;
                if (dMaxZ == dMinZ)
                {
                    double dAbstand = clStartPunkt.Distance2D(clEndPunkt);
                    dMinZ = clBox.ZMin - dAbstand / 3;
                    dMaxZ = clBox.ZMax + dAbstand / 3;
                }
            }

            // The zoom window corners take the XY of start and end with the lowest and highest Z,
            // so the window covers the section and its height range.
            clCenterStart = new gPoint(clStartPunkt.X, clStartPunkt.Y, dMinZ);
            clCenterEnd = new gPoint(clEndPunkt.X, clEndPunkt.Y, dMaxZ);
            // die Ansicht zoomen
            clVdDocument.CommandAction.Zoom("W", clCenterStart, clCenterEnd);

            clVdDocument.Redraw(true);
        }

        /// <summary>
        /// Prompts for a start point and then for an end point relative to it; the view is built
        /// only if both picks return Succed. Otherwise clOldView stays null and the status of the
        /// failed pick is returned.
        /// </summary>
        public static VectorDraw.Actions.StatusCode CreateVerticalView(vdDocument clVdDocument, string _csPromptStart, string _csPromptEnd, double dDistanceFront, double dDistanceBack, out CL_VdView clOldView)
        {
            clOldView = null;

            VectorDraw.Geometry.gPoint CenterOld = null;
            VectorDraw.Geometry.gPoint ptCenter = null;
            VectorDraw.Actions.StatusCode ret = aldenor.VDRAW.CL_aldenorVDRAW.GetPoint(clVdDocument, out CenterOld, _csPromptStart);

            if (ret == StatusCode.Succed)
            {
                ret = aldenor.VDRAW.CL_aldenorVDRAW.GetPoint(clVdDocument, CenterOld, out ptCenter, _csPromptEnd);
                if (ret == StatusCode.Succed)
                {
                    aldenor.GEO.Point3D clStartPoint = New_Point3D(CenterOld);
                    aldenor.GEO.Point3D clEndPoint = New_Point3D(ptCenter);

                    CreateVerticalView(clVdDocument, clStartPoint, clEndPoint, dDistanceFront, dDistanceBack, out clOldView);
                }
            }
            return ret;
        }
        /// <summary>
        /// The saved view is restored only when one was passed, but both named section clips are
        /// removed in every case, and clips that are not found are skipped.
        /// </summary>
        public static void QuitVerticalView(vdDocument clVdDocument, CL_VdView clOldView)
        {
            if (clOldView != null)
            {
                // Alte Ansicht wieder herstellen
                clOldView.SetActiveLayOut(clVdDocument);
                clVdDocument.Redraw(true);
                clOldView = null;
            }

            // Section-Clipping löschen
            vdSectionClip clClip1 = clVdDocument.Model.Sections.FindName("aldenorVerticalViewFRONT");
            vdSectionClip clClip2 = clVdDocument.Model.Sections.FindName("aldenorVerticalViewBACK");
            if (clClip1 != null)
            {
                clVdDocument.Model.Sections.RemoveItem(clClip1);
            }
            if (clClip2 != null)
            {
                clVdDocument.Model.Sections.RemoveItem(clClip2);
            }
        }

        /// <summary>
        /// Höhe interpoliert durch schneiden von 2 schiefe Ebenen
        /// 
        /// Hier werden 2 geradlinige Strecken als Ausgangswerte für die Berechnung zugrundegelegt.
        /// Die Strecken dürfen sich auch überschneiden.
        /// Der zu interpolierenden Punkt muss auch nicht im Bereich der beiden Strecken liegen.
        /// Je weiter der Punkt von den Strecken entfernt ist, desto stärker wird die Z-Änderung ausgeprägt.
        /// </summary>
        private static void InterpoliereHoehe(Point3D clPoint, Point3D clL1P1, Point3D clL1P2, Point3D clL2P1, Point3D clL2P2)
        {
            // clPoint is changed in place; only its Z is written.
            aldenor.GEO.Ebene clEbene = new aldenor.GEO.Ebene();
            List<Point3D> clListOfPoints = new List<Point3D>();
            double dH = 0d;

            // Hilfswert Mittelwert der beiden geradlinigen Strecken errechnen für die Z-Höhe.
            clPoint.HeightOnStraightLine(clL1P1, clL1P2);
            // Example: heights of 10 and 14 on the two lines give a provisional Z of 12.
            dH = clPoint.Z;
            clPoint.HeightOnStraightLine(clL2P1, clL2P2);
            clPoint.Z = (clPoint.Z + dH) * 0.5;

            // Ausgleichung einer Ebene mit allen 4 Punkten
            clEbene.Clear();
            clListOfPoints.Clear();
            clListOfPoints.Add(clL1P1);
            clListOfPoints.Add(clL1P2);
            clListOfPoints.Add(clL2P1);
            clListOfPoints.Add(clL2P2);
            // When a plane can be fitted through the four endpoints, its height at clPoint
            // replaces the provisional average. Otherwise the Z becomes the mean of the two
            // Interpoliere_Z results.
            if (clEbene.EbeneAusgleichen(clListOfPoints))
            {
                clPoint.Z = clEbene.Height(clPoint);

                // Höhenkontrolle: Die zu erzeugenden Punkte müssen ziemlich auf den Bezugspunkten liegen
                dH = clEbene.Height(clL1P1);
                dH = clEbene.Height(clL1P2);
                dH = clEbene.Height(clL2P1);
                dH = clEbene.Height(clL2P2);
            }
            else
            {
                // Hilfswert Mittelwert der beiden geradlinigen Strecken errechnen für die Z-Höhe.
                clPoint.Interpoliere_Z(clL1P1, clL1P2);
                dH = clPoint.Z;
                clPoint.Interpoliere_Z(clL2P1, clL2P2);
                clPoint.Z = (clPoint.Z + dH) * 0.5;
            }
        }

        /// <summary>
        /// Höhe interpoliert durch schneiden von 2 schiefen Ebenen
        /// 
        /// Hier werden 2 geradlinige Strecken als Ausgangswerte für die Berechnung zugrundegelegt.
        /// Die Strecken dürfen sich auch überschneiden.
        /// Der zu interpolierenden Punkt muss auch nicht im Bereich der beiden Strecken liegen.
        /// 
        /// </summary>
        /// <param name="clPoint">zu interpolierende Höhe</param>
        /// <param name="clA1">Strecke 1 Streck-Start</param>
        /// <param name="clA2">Strecke 1 Streck-Ende</param>
        /// <param name="clB1">Strecke 2 Streck-Start</param>
        /// <param name="clB2">Strecke 2 Streck-Ende</param>
        private static void InterpoliereHoehe2(Point3D clPoint, Point3D clA1, Point3D clA2, Point3D clB1, Point3D clB2)
        {
            // Only the four endpoints feed the result; clPoint's X and Y are never read, and only
            // its Z is written.
            Point3D clDirSchnitt;
            Point3D clDirSchnittKreuzDirB2B1;
            Point3D clDirA1A2KreuzDirB2B1;
            Point3D clT1;
            Point3D clT2;
            Point3D clT3;

            // Richtungen
            Point3D clRichtungB2B1 = new Point3D(clB2);
            // Each direction starts as a copy of one point with Sub applied to it; clRichtungA1A2
            // is built from A1 and B1, and clRichtungA2A1 from A2 and A1.
            clRichtungB2B1.Sub(clB1);
            Point3D clRichtungA1A2 = new Point3D(clA1);
            clRichtungA1A2.Sub(clB1);
            Point3D clRichtungA2A1 = new Point3D(clA2); ;
            clRichtungA2A1.Sub(clA1);
            Point3D clRichtungPA1 = new Point3D(clA2); ;
            clRichtungPA1.Sub(clB1);

            clDirSchnitt = clRichtungB2B1.Kreuzprodukt(clRichtungA1A2); //Vektor Schnittgerade
            clDirSchnittKreuzDirB2B1 = clRichtungA2A1.Kreuzprodukt(clRichtungB2B1);
            clDirA1A2KreuzDirB2B1 = clRichtungA2A1.Kreuzprodukt(clRichtungA1A2);

            // clT1, clT2 and clT3 all come from the same product of the A direction and the B
            // direction.
            clT1 = clRichtungA2A1.Kreuzprodukt(clRichtungB2B1);
            clT2 = clRichtungA2A1.Kreuzprodukt(clRichtungB2B1);
            clT3 = clRichtungA2A1.Kreuzprodukt(clRichtungB2B1);

            // Skalarprod. t1
            double dZaehlerA = clDirSchnitt.Skalarprodukt(clDirSchnittKreuzDirB2B1);

            // Skalarprod. t2
            double dZaehlerB = clDirA1A2KreuzDirB2B1.Skalarprodukt(clT1);

            double dNenner = clT2.Skalarprodukt(clT3);
            // The two ratios act as line parameters: 0 yields the start heights A1.Z and B1.Z, 1
            // the end heights. Example: ratio 0.5 with A heights 10 and 20 gives 15; ratio 0.25
            // with B heights 12 and 16 gives 13; their mean, 14, becomes clPoint.Z.
            double dZB = clA1.Z + dZaehlerA / dNenner * (clA2.Z - clA1.Z);
            double dZA = clB1.Z + dZaehlerB / dNenner * (clB2.Z - clB1.Z);

            // Schnittpunkt über Einfügen, Abstände zwischen den beiden Schnittflächen ermitteln.
            // Wo gleich => Mitte ist die neue Schnittgerade der beiden Ebenen!

            double dZMitte = (dZB + dZA) * 0.5;
            clPoint.Z = dZMitte;
        }
        /// <summary>
        /// Takes Z from the plane through the three given points at clPoint's position and
        /// overwrites clPoint.Z with it.
        /// </summary>
        private static void InterpoliereHoehe(Point3D clPoint, Point3D clP1, Point3D clP2, Point3D clP3)
        {
            aldenor.GEO.Ebene clEbene = new aldenor.GEO.Ebene();
            clEbene.Calculate_3Points(clP1, clP2, clP3);
            clPoint.Z = clEbene.Height(clPoint);
        }

    }
}
