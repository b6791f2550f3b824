/*
 * Bridges a VectorDraw document and the aldenor geometry types through static helpers that share
 * no state. Most lookups start from a vdHandle and resolve it with the document's FindFromHandle.
 * They then test the exact runtime type before casting, so the handle overloads feed into the
 * vdObject overloads. The GetPolyVekFromEntity family turns lines, polylines, arcs, circles,
 * ellipses and rectangles into PolyLine3D point chains; curves are sampled so that each chord
 * stays close to a 0.01 deviation, capped at 20000 points. Other helpers attach extended data,
 * manage named groups, highlight or delete figures, zoom the view and locate point-symbol files or
 * blocks.
 */
using System.Windows.Forms;
using System;
using System.IO;
using System.Collections.Generic;
using aldenor.GEO;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Geometry;

namespace aldenor.VDRAW
{
    //443673
    public partial class CL_aldenorVDRAW
    {
        //193557
        public const string cVD_Solid = "Solid";
        private const int m_nMaxLengthName = 255;

        //B0EACB
        /// <summary>
        /// XED muss einmaligsein und wird als Parameter übergeben und in einem vdXProperty Objekt 
        /// verpackt und mit Identifier und Kennung Zurückgegeben.
        /// (Siehe aldenorVdProperty_On und aldenorVdProperty_OFF).
        /// </summary>
        /// <param name="nXED_Kz">eindeutige Kennung(Identifier) für vdXProperty(xed) und Kennung</param>
        /// <param name="clObj">eigene Objekte die in die XED eingetragen werden sollen.</param>
        /// <returns></returns>
        public static vdXProperty aldenorVdXData(
                     int nXED_Kz,
                     Object clObj)
        {
            // Stores an arbitrary object under a name equal to the decimal text of nXED_Kz, so
            // 4711 becomes "4711". The property is only returned and is not attached to anything,
            // so the caller must add it to an XProperties list itself.
            vdXProperty ClVdXProperty = new vdXProperty();
            ClVdXProperty.Name = nXED_Kz.ToString();
            ClVdXProperty.PropValue = clObj;

            return ClVdXProperty;
        }

        //006E00
        public static void Add_XData_Standard(
                                vdPrimary VdObjekt,
                                string csApplicationName,
                                string csBaseName,
                                int nKennung)
        {
            // Geometry Base name
            vdXProperty ClVdXProperty_Name = new vdXProperty();
            // Two properties are appended under the same name csApplicationName: first the base
            // name as a string, then nKennung as an int. They differ only by value type and by
            // order, so code reading them back cannot rely on the name being unique.
            ClVdXProperty_Name.Name = csApplicationName;
            ClVdXProperty_Name.PropValue = csBaseName;
            VdObjekt.XProperties.AddItem(ClVdXProperty_Name);

            ClVdXProperty_Name = new vdXProperty();
            ClVdXProperty_Name.Name = csApplicationName;
            ClVdXProperty_Name.PropValue = nKennung;
            VdObjekt.XProperties.AddItem(ClVdXProperty_Name);
        }

        //168224
        /// <summary>
        /// In die Objektgruppe "szGroupName" einfügen.
        /// Erstellt bei Bedarf eine neue Gruppe.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="szGroupName"></param>
        /// <param name="clFigure"></param>
        /// <returns></returns>
        public static bool AddToGroup(
                       vdDocument clVdDocument,
                       string szGroupName,
                       vdFigure clFigure)
        {
            // Gruppe erstellen falls noch nicht vorhanden
            vdGroup VdGroup = GetGroup(clVdDocument, szGroupName);
            // The lookup uses the exact, case-sensitive name. When no group matches, one is
            // created under szGroupName, and false is returned only if that creation yields null.
            // The figure is added both to a found group and to a newly created one.
            if (VdGroup == null)
            {
                VdGroup = clVdDocument.Groups.Add(szGroupName);
                if (VdGroup == null) return false;
            }
            VdGroup.AddItem(clFigure);
            return true;
        }

        //1D64BF
        /// <summary>
        /// Gibt die Objektgruppe mit diesem Namen zurpck oder null
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="szGroupName"></param>
        /// <returns></returns>
        public static vdGroup GetGroup(
                          vdDocument clVdDocument,
                          string szGroupName)
        {
            // Linear scan in collection order that returns the first group whose name is equal
            // under ordinal, case-sensitive comparison, so "Mast" and "mast" count as different
            // groups; null means no match, including for an empty collection.
            foreach (vdGroup VdGroup in clVdDocument.Groups)
            {
                if (VdGroup.Name.Equals(szGroupName))
                {
                    return VdGroup;
                }
            }
            return null;
        }

        //1C608F
        public static bool ExistGroup(
                       vdDocument clVdDocument,
                       string szGroupName)
        {
            // Same scan as GetGroup, reduced to a yes/no answer: true at the first match, false
            // after a full pass without one.
            bool bExist = false;
            foreach (vdGroup VdGroup in clVdDocument.Groups)
            {
                if (VdGroup.Name.Equals(szGroupName))
                {
                    return true;
                }
            }
            return bExist;
        }

        //286B67
        public static void MsgErrCommand(
                           vdDocument clVdDocument,
                           string csMsg,
                           string csText)
        {
            // With csText null the message is shown verbatim. Otherwise csMsg is used as a
            // composite format string with csText as argument {0}, so "Block {0} fehlt" with
            // "Mast" shows a new line followed by "Block Mast fehlt". In that case csMsg must
            // contain only valid format placeholders, or string.Format throws.
            if (csText == null)
            {
                clVdDocument.Prompt("\r\n" + csMsg);
            }
            else
            {   // Mit Formatierung
                clVdDocument.Prompt(string.Format("\r\n" + csMsg, csText));
            }
            clVdDocument.Prompt(null);
        }

        //257857
        /// <summary>
        /// Wandelt Aldenor-Punkt in VectorDraw-Punkt um.
        /// </summary>
        /// <param name="Punkt"></param>
        /// <returns></returns>
        public static gPoint New_gPoint(Point3D Punkt)
        {   // Projektiert
            // Copies X, Y and Z component by component into a new gPoint; New_Point3D below
            // performs the reverse conversion.
            return new gPoint(Punkt.X, Punkt.Y, Punkt.Z);
        }
        //2358BF
        /// <summary>
        /// Wandelt VectorDraw-Punkt in Aldenor-Punkt um.
        /// </summary>
        /// <param name="Punkt"></param>
        /// <returns></returns>
        public static Point3D New_Point3D(gPoint Punkt)
        {
            // Component-wise copy back into an aldenor point; BlockInsertionPoint relies on this
            // conversion.
            return new Point3D(Punkt.x, Punkt.y, Punkt.z);
        }

        //007300
        public static bool IsTypeOf(
                        vdObject vdObj, 
                        Type vdTypeToTest)
        {
            // Compares the exact runtime type, so an instance of a subclass of vdTypeToTest gives
            // false; a null object gives false as well.
            if (vdObj == null)
            {
                return false;
            }

            if (vdObj.GetType() == vdTypeToTest)
            {
                return true;
            }
            return false;
        }
        //034503
        public static bool IsTypeOf(
                        vdDocument clVdDocument,
                        vdHandle vdHndl,
                        Type vdTypeToTest)
        {
            // Resolves the handle in the document first. If FindFromHandle yields null, the object
            // overload returns false, so an unknown handle and a wrong type look the same to the
            // caller.
            if (vdHndl == null)
            {
                return false;
            }

            return IsTypeOf(clVdDocument.FindFromHandle(vdHndl, typeof(vdObject)), vdTypeToTest);
        }

        //054F06
        public static bool IsVDrawPoint(
                        vdDocument clVdDocument,
                        vdHandle vdHndl)
        {
            // Tests the resolved object against exactly vdPoint by way of the handle overload of
            // IsTypeOf.
            if (vdHndl == null)
            {
                return false;
            }

            return IsTypeOf(clVdDocument, vdHndl, typeof(vdPoint));
        }
        //04530D
        public static bool IsVDrawPoint(
                        vdObject vdObj)
        {
            // Same exact-type test on an already resolved object; GetVDrawPointPosition calls it
            // before casting.
            if (vdObj == null)
            {
                return false;
            }

            return IsTypeOf(vdObj, typeof(vdPoint));
        }

        //366B08
        public static bool GetVDrawPointPosition(
                        vdDocument clVdDocument,
                        vdHandle vdHndl,
                        out Point3D clPoint)
        {   // Koordinate von VDraw-Punktobjekt holen
            // The out point is assigned before any check, so callers receive a default Point3D
            // whenever false is returned.
            clPoint = new Point3D();
            if (vdHndl == null)
            {
                return false;
            }

            return GetVDrawPointPosition(
                        clVdDocument.FindFromHandle(vdHndl, typeof(vdObject)),
                        out clPoint);
        }
        //016402
        public static bool GetVDrawPointPosition(
                        vdObject vdObj,
                        out Point3D clPoint)
        {   // Koordinate von VDraw-Punktobjekt holen
            // Only an object whose runtime type is exactly vdPoint passes; its InsertionPoint is
            // copied into clPoint. Exceptions while reading are swallowed and reported as false.
            clPoint = new Point3D();
            if (vdObj == null)
            {
                return false;
            }

            if (!IsVDrawPoint(vdObj))
            {
                return false;
            }

            try
            {
                vdPoint Point = (vdPoint)vdObj;
                clPoint.Set(Point.InsertionPoint.x, Point.InsertionPoint.y, Point.InsertionPoint.z);
                return true;
            }
            catch
            {
            }
            return false;
        }
        //4F8E98
        public static bool IsPunktSymbol0(
                        vdDocument clVdDocument,
                        vdHandle vdHndl,
                        String csNamePattern)
        {

            // Insert(Blockreferenz)?
            if (vdHndl == null)
            {
                return false;
            }
            // Requires the handle to resolve to an exact vdInsert. Its block name is then compared
            // with csNamePattern by exact, case-sensitive equality, so unlike IsPunktSymbol no
            // list or regular expression is accepted here.
            if (!IsBlockRefObject(clVdDocument, vdHndl))
            {
                return false;
            }
            if (((vdInsert)clVdDocument.FindFromHandle(
                    vdHndl,
                    typeof(vdInsert))).Block.Name.Equals(
                        csNamePattern))
            {
                return true;
            }
            return false;
        }

        //56AB8C
        public static bool IsPunktSymbol(
                        vdDocument clVdDocument,
                        vdHandle vdHndl,
                        String csNamePattern)
        {
            // Insert(Blockreferenz)?
            if (vdHndl == null)
            {
                return false;
            }
            if (!IsBlockRefObject(clVdDocument, vdHndl))
            {
                return false;
            }
            // Commas and semicolons become regex alternation, so "Baum,Mast;Lampe" turns into
            // "Baum|Mast|Lampe". All other characters keep their regular-expression meaning, so
            // dots or brackets in symbol names act as pattern syntax.
            string csPattern = csNamePattern.Replace(',', '|');
            csPattern = csPattern.Replace(';', '|');

            // Regex.Match is unanchored and ignores case, so the pattern matches anywhere in the
            // block name: "Mast" matches both "MAST_01" and "Strassenmast". To match whole names
            // only, csNamePattern must contain ^ and $.
            if (System.Text.RegularExpressions.Regex.Match(
                    ((vdInsert)clVdDocument.FindFromHandle(
                        vdHndl,
                        typeof(vdInsert))).Block.Name,
                    csPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase).Success)
            {
                return true;
            }
            return false;
        }

        //043607
        public static bool IsArc(
                        vdObject vdObj)
        {
            // Exact type test as in IsTypeOf; IsCircle, IsEllipse and IsRect below follow the same
            // pattern for their own types, so subclasses are not recognised.
            if (vdObj == null)
            {
                return false;
            }

            if (vdObj.GetType() == typeof(vdArc))
            {
                return true;
            }
            return false;
        }
        //085D0E
        public static bool IsCircle(
                        vdObject vdObj)
        {
            if (vdObj == null)
            {
                return false;
            }

            if (vdObj.GetType() == typeof(vdCircle))
            {
                return true;
            }
            return false;
        }
        //833C36
        public static bool IsEllipse(
                        vdObject vdObj)
        {
            if (vdObj == null)
            {
                return false;
            }

            if (vdObj.GetType() == typeof(vdEllipse))
            {
                return true;
            }
            return false;
        }
        //423D7D
        public static bool IsRect(
                        vdObject vdObj)
        {
            if (vdObj == null)
            {
                return false;
            }

            if (vdObj.GetType() == typeof(vdRect))
            {
                return true;
            }
            return false;
        }

        //5429B8
        public static bool Is3DLineObject(
                        vdObject vdObj)
        {
            if (vdObj == null)
            {
                return false;
            }

            // The accepted types match the dispatch in GetPolyVekFromEntity(vdObject), except
            // vdRect: a rectangle can be converted to a polyline there but is not reported as a
            // line object here.
            Type tyEntityType = vdObj.GetType();
            if (tyEntityType == typeof(vdLine) ||
                tyEntityType == typeof(vdPolyline) ||
                tyEntityType == typeof(vdArc) ||
                tyEntityType == typeof(vdCircle) ||
                tyEntityType == typeof(vdEllipse))
            {
                return true;
            }

            return false;
        }

        //362B6B
        public static bool Is3DLineObject(
                        vdDocument clVdDocument,
                        vdHandle vdHndl)
        {
            // Handle variant; an unresolved handle makes FindFromHandle return null, which the
            // object overload turns into false.
            if (vdHndl == null)
            {
                return false;
            }

            return Is3DLineObject(clVdDocument.FindFromHandle(vdHndl, typeof(vdObject)));
        }

        //3E6F10
        /// <summary>
        /// wandelt vdLine in aldenor Polygonzug-Vektor um 
        /// </summary>
        /// <param name="vdLine3D"></param>
        /// <param name="bImUhrzeigerSinn"></param>
        /// <returns></returns>
        /// Geaendert am 25.11.09   CLIN_PolyVek3D_2 -> aldenor.GEO.PolyLine3D
        public static PolyLine3D GetPolyVekFromEntity(
                                    vdLine vdLine3D,
                                    bool bImUhrzeigerSinn)
        {
            // The line becomes an open two-point chain from StartPoint to EndPoint. Coordinates
            // are taken as stored, without any ECS transform. If the chain ends up empty after an
            // exception, null is returned instead of an empty PolyLine3D.
            PolyLine3D PolyVek = new PolyLine3D();

            try
            {
                Point3D Pt0 = new Point3D(
                    vdLine3D.StartPoint.x,
                    vdLine3D.StartPoint.y,
                    vdLine3D.StartPoint.z);
                Point3D Pt1 = new Point3D(
                    vdLine3D.EndPoint.x,
                    vdLine3D.EndPoint.y,
                    vdLine3D.EndPoint.z);
                PolyVek.Add(Pt0);
                PolyVek.Add(Pt1);

                // Reversal happens only when bImUhrzeigerSinn is set and Area is strictly
                // positive; a result with an area of zero or below keeps the order in which it was
                // read. Every overload below ends with the same rule.
                if (bImUhrzeigerSinn &&
                    PolyVek.Area > 0.0)     // Positiv auf linuke Seite legen
                    PolyVek.Invers();
            }
            catch (Exception esnd)
            {
                MessageBox.Show("Fehler: " + esnd.Message);
            }

            if (PolyVek.Count > 0)
            {
                return PolyVek;
            }

            return null;
        }

        //3E6F54
        public static PolyLine3D GetPolyVekFromEntity(
                                    vdPolyline VdPolyline,
                                    bool bImUhrzeigerSinn)
        {
            PolyLine3D PolyVek = new PolyLine3D();

            try
            {
                // Polylines with bulges contain arc segments, so they are sampled and mapped from
                // the entity's ECS into world coordinates. Polylines without bulges are read
                // vertex by vertex from VertexList.
                if (VdPolyline.HasBulges())
                {   // Für die Ausgabe linearisieren
                    gPoints PolyVekGp = VdPolyline.GetSamplePoints(0, 0.0);
                    // Transformation auf das Hauptkoordinatensystem
                    VdPolyline.ECSMatrix.Transform(PolyVekGp);

                    // When the sampled list reports itself closed, its last point is not copied.
                    // Closure is carried by the Closed flag instead, so the ring holds each corner
                    // only once.
                    int nCount = PolyVekGp.Count;   // Begrenzungslinie nicht mitnehmen
                    if (PolyVekGp.IsClosed())
                    {
                        nCount--;
                    }
                    for (int i = 0; i < nCount; i++)
                    {
                        gPoint PointGp = PolyVekGp[i];
                        Point3D PolyVekPoint = new Point3D(
                                            PointGp.x,
                                            PointGp.y,
                                            PointGp.z);
                        PolyVek.Add(PolyVekPoint);
                    }

                    PolyVek.Closed = PolyVekGp.IsClosed();
                }
                else
                {   // Werte direkt aus den Koordinaten
                    // This branch copies the stored vertices as they are and applies no ECSMatrix
                    // transform, unlike the bulge branch above.
                    int nCount = VdPolyline.VertexList.Count;
                    if (VdPolyline.VertexList.IsClosed())
                    {
                        nCount--;
                    }
                    for (int i = 0; i < nCount; i++)
                    {
                        Vertex Vertx = VdPolyline.VertexList[i];
                       Point3D PolyVekPoint = new Point3D(
                                            Vertx.x,
                                            Vertx.y,
                                            Vertx.z);
                        PolyVek.Add(PolyVekPoint);
                    }

                    // Closed is set if the vertex list itself is closed or if the polyline's Flag
                    // equals the close flag. A polyline that is flagged closed but whose last
                    // vertex differs from the first therefore still becomes a closed ring.
                    PolyVek.Closed = VdPolyline.VertexList.IsClosed() || 
                                     VdPolyline.Flag == VdConstPlineFlag.PlFlagCLOSE;
                }

                if (bImUhrzeigerSinn &&
                    PolyVek.Area > 0.0)     // Positiv auf linuke Seite legen
                    PolyVek.Invers();
            }
            catch (Exception esnd)
            {
                MessageBox.Show("Fehler: " + esnd.Message);
            }

            if (PolyVek.Count > 0)
            {
                return PolyVek;
            }

            return null;
        }

        //416B05
        public static PolyLine3D GetPolyVekFromEntity(
                    vdArc VdArc,
                    bool bImUhrzeigerSinn)
        {
            PolyLine3D PolyVek = new PolyLine3D();

            try
            {
                // The arc length is the angle span times the radius: radius 10 from 0 to π/2 gives
                // 15.708.
                double nLength = Math.Abs(VdArc.EndAngle - VdArc.StartAngle) * VdArc.Radius;

                // Maximal wird 1 Punkt-Distanz von bErrValue zugelassen
                double nErrValue = 0.01;
                // nDist is the arc length between samples at which the chord's sagitta equals
                // nErrValue, because 2·acos(1 − e/r) is the matching central angle. For r = 10,
                // acos(0.999) ≈ 0.04472, so nDist ≈ 0.8945, and the quarter arc above gets
                // (int)(15.708 / 0.8945) + 1 = 17 + 1 = 18 points.
                double nDist = Math.Acos(1.0 - nErrValue / VdArc.Radius) * 2.0 * VdArc.Radius;
                // The +1 keeps at least one sample even when the arc is shorter than nDist.
                // Math.Min caps the count at 20000, and above that cap the deviation bound is no
                // longer kept.
                int nPoints = Math.Min((int)(nLength / nDist) + 1, 20000);// Skip linearisieren mit max 20000 Linien

                // Linearisieren
                gPoints PolyVekGp = VdArc.GetSamplePoints(nPoints, 0.0);

                // Transformation auf das Hauptkoordinatensystem
                VdArc.ECSMatrix.Transform(PolyVekGp);

                int nCount = PolyVekGp.Count;   // Begrenzungslinie nicht mitnehmen
                if (PolyVekGp.IsClosed())
                {
                    nCount--;
                }
                for (int i = 0; i < nCount; i++)
                {
                    gPoint PointGp = PolyVekGp[i];
                    Point3D PolyVekPoint = new Point3D(
                                        PointGp.x,
                                        PointGp.y,
                                        PointGp.z);
                    PolyVek.Add(PolyVekPoint);
                }

                //Arc ist immer offen
                PolyVek.Closed = PolyVekGp.IsClosed();

                if (bImUhrzeigerSinn &&
                    PolyVek.Area > 0.0)     // Positiv auf linuke Seite legen
                    PolyVek.Invers();
            }
            catch (Exception esnd)
            {
                MessageBox.Show("Fehler: " + esnd.Message);
            }

            if (PolyVek.Count > 0)
            {
                return PolyVek;
            }

            return null;
        }

        //1454C3
        public static PolyLine3D GetPolyVekFromEntity(
                    vdCircle VdCircle,
                    bool bImUhrzeigerSinn)
        {
            PolyLine3D PolyVek = new PolyLine3D();

            try
            {
                // The circumference feeds the same sagitta rule as for arcs: r = 1 gives a length
                // of 6.2832, nDist = 2·acos(0.99) ≈ 0.2831, and (int)(6.2832 / 0.2831) + 1 = 22 +
                // 1 = 23 sample points.
                double nLength = Math.PI * 2.0 * VdCircle.Radius;

                // Maximal wird 1 Punkt-Distanz von bErrValue zugelassen
                double nErrValue = 0.01;
                double nDist = Math.Acos(1.0 - nErrValue / VdCircle.Radius) * 2.0 * VdCircle.Radius;
                int nPoints = Math.Min((int)(nLength / nDist) + 1, 20000);// Skip linearisieren mit max 20000 Linien

                // Linearisieren
                gPoints PolyVekGp = VdCircle.GetSamplePoints(nPoints, 0.0);

                // Transformation auf das Hauptkoordinatensystem
                VdCircle.ECSMatrix.Transform(PolyVekGp);

                int nCount = PolyVekGp.Count;   // Begrenzungslinie nicht mitnehmen
                if (PolyVekGp.IsClosed())
                {
                    nCount--;
                }
                for (int i = 0; i < nCount; i++)
                {
                    gPoint PointGp = PolyVekGp[i];
                    Point3D PolyVekPoint = new Point3D(
                                        PointGp.x,
                                        PointGp.y,
                                        PointGp.z);
                    PolyVek.Add(PolyVekPoint);
                }

                PolyVek.Closed = PolyVekGp.IsClosed();

                if (bImUhrzeigerSinn &&
                    PolyVek.Area > 0.0)     // Positiv auf linuke Seite legen
                    PolyVek.Invers();
            }
            catch (Exception esnd)
            {
                MessageBox.Show("Fehler: " + esnd.Message);
            }

            if (PolyVek.Count > 0)
            {
                return PolyVek;
            }

            return null;
        }

        //3421CC
        public static PolyLine3D GetPolyVekFromEntity(
            vdEllipse VdEllipse,
            bool bImUhrzeigerSinn)
        {
            PolyLine3D PolyVek = new PolyLine3D();

            try
            {
                // The perimeter comes from the ellipse's own Length(), while the step size is
                // derived from each semi-axis separately.
                double nLength = VdEllipse.Length();
                        
                // Maximal wird 1 Punkt-Distanz von bErrValue zugelassen
                double nErrValue = 0.01;
                // Each of these two lines applies the circle rule to one axis length as if it were
                // a radius, giving an angle step. Multiplied back by that length, the angle
                // becomes an arc step. With MinorLength 1 and MajorLength 10 the steps are 0.2831
                // and 0.8945.
                double nMinorDist = Math.Acos(1.0 - nErrValue / VdEllipse.MinorLength) * 2.0 ;
                double nMajorDist = Math.Acos(1.0 - nErrValue / VdEllipse.MajorLength) * 2.0 ;
                
                double nMinorX = nMinorDist * VdEllipse.MinorLength;
                double nMinorY = nMajorDist * VdEllipse.MajorLength;
 
                // The point count is the perimeter divided by the smaller, denser step, plus one,
                // capped at 20000; in the example above 0.2831 sets the density.
                int nPoints = Math.Min((int)(nLength / Math.Min(nMinorX, nMinorY)) + 1, 20000);// Skip linearisieren mit max 20000 Linien

                // Linearisieren
                gPoints PolyVekGp = VdEllipse.GetSamplePoints(nPoints, 0.0);

                // Transformation auf das Hauptkoordinatensystem
                VdEllipse.ECSMatrix.Transform(PolyVekGp);

                int nCount = PolyVekGp.Count;   // Begrenzungslinie nicht mitnehmen
                if (PolyVekGp.IsClosed())
                {
                    nCount--;
                }
                for (int i = 0; i < nCount; i++)
                {
                    gPoint PointGp = PolyVekGp[i];
                    Point3D PolyVekPoint = new Point3D(
                                        PointGp.x,
                                        PointGp.y,
                                        PointGp.z);
                    PolyVek.Add(PolyVekPoint);
                }

                PolyVek.Closed = PolyVekGp.IsClosed();

                if (bImUhrzeigerSinn &&
                    PolyVek.Area > 0.0)     // Positiv auf linuke Seite legen
                    PolyVek.Invers();
            }
            catch (Exception esnd)
            {
                MessageBox.Show("Fehler: " + esnd.Message);
            }

            if (PolyVek.Count > 0)
            {
                return PolyVek;
            }

            return null;
        }

        //2558AC
        /// <summary>
        /// wandelt vdRect in aldenor Polygonzug-Vektor um
        /// Bugfix 05.02.2020: vdRect-Abstand bei Rotation/Dreh nicht korrigiert.
        /// </summary>
        /// <param name="VdRect"></param>
        /// <param name="bImUhrzeigerSinn"></param>
        /// <returns></returns>
        /// Geaendert am 25.11.09   CLIN_PolyVek3D_2 -> aldenor.GEO.PolyLine3D
        public static PolyLine3D GetPolyVekFromEntity(
                    vdRect VdRect,
                    bool bImUhrzeigerSinn)
        {
            PolyLine3D PolyVek = new PolyLine3D();

            try
            {   // Linearisieren
                // Rectangles are sampled with a fixed count of 10 passed to GetSamplePoints, and
                // the result is not passed through ECSMatrix, unlike arcs, circles and ellipses.
                gPoints PolyVekGp = VdRect.GetSamplePoints(10, 0.0);
                int nCount = PolyVekGp.Count;
                if (PolyVekGp.IsClosed())
                {
                    nCount--;
                }
                for (int i = 0; i < nCount; i++)
                {
                    gPoint PointGp = PolyVekGp[i];
                    Point3D PolyVekPoint = new Point3D(
                                        PointGp.x,
                                        PointGp.y,
                                        PointGp.z);
                    PolyVek.Add(PolyVekPoint);
                }

                PolyVek.Closed = PolyVekGp.IsClosed();

                if (bImUhrzeigerSinn &&
                    PolyVek.Area > 0.0)     // Positiv auf linuke Seite legen
                    PolyVek.Invers();
            }
            catch (Exception esnd)
            {
                MessageBox.Show("Fehler: " + esnd.Message);
            }

            if (PolyVek.Count > 0)
            {
                return PolyVek;
            }

            return null;
        }

        //4749AE
        /// <summary>
        /// vdObjekt in aldenorVektor_3D umwandeln.
        /// von tgcDXF nach aldenorCL
        /// Koordinaten entsprechen der Bildschirmansicht, das heißt auf Ost/Nord/Lage projektierte Werte aber gedreht/verschoben durch Ansicht
        /// funktioniert für folgende Typen:
        /// Line, Lwpolyline, arc, circle, Polyline (closed vorhanden, funktioniert aber nur für Polyline ohne Breite ), ellipse (fals Floor==0)
        /// </summary>
        /// <param name="vdObj"></param>
        /// Bugfix 05.02.2020: vdRect-Abstand bei Rotation/Dreh nicht korrigiert.
        /// geändert 25.11.09   CLIN_PolyVek3D_2 -> aldenor.GEO.PolyLine3D
        /// <returns></returns>
        public static PolyLine3D GetPolyVekFromEntity(
                        vdObject vdObj,
                        bool bImUhrzeigerSinn)
        {
            // Dispatches by exact runtime type. Any other type, including subclasses of the listed
            // ones, leaves PolyVek null, and the method returns null. A null vdObj makes GetType
            // throw inside the try, which shows the error message box and then returns null.
            PolyLine3D PolyVek = null;

            try
            {
                Type tyEntityType = vdObj.GetType();
                if (tyEntityType == typeof(vdLine))
                {
                    PolyVek = GetPolyVekFromEntity(
                                (vdLine)vdObj,
                                bImUhrzeigerSinn);
                }
                else if (tyEntityType == typeof(vdPolyline))
                {
                    PolyVek = GetPolyVekFromEntity(
                                (vdPolyline)vdObj,
                                bImUhrzeigerSinn);
                }
                else if (tyEntityType == typeof(vdArc))
                {
                    PolyVek = GetPolyVekFromEntity(
                                (vdArc)vdObj,
                                bImUhrzeigerSinn);
                }
                else if (tyEntityType == typeof(vdCircle))
                {
                    PolyVek = GetPolyVekFromEntity(
                                (vdCircle)vdObj,
                                bImUhrzeigerSinn);
                }
                else if (tyEntityType == typeof(vdEllipse))
                {
                    PolyVek = GetPolyVekFromEntity(
                                (vdEllipse)vdObj,
                                bImUhrzeigerSinn);
                }
                else if (tyEntityType == typeof(vdRect))
                {
                    PolyVek = GetPolyVekFromEntity(
                               (vdRect)vdObj,
                               bImUhrzeigerSinn);
                }

                // Each per-type overload has already applied this same area check before returning
                // its result.
                if(bImUhrzeigerSinn &&
                    PolyVek != null &&
                    PolyVek.Area > 0.0)   // Positiv auf linuke Seite legen
                    PolyVek.Invers();
            }
            catch (Exception esnd)
            {
                MessageBox.Show("Fehler: " + esnd.Message);
            }
            if (PolyVek != null && PolyVek.Count > 0)
            {
                return PolyVek;
            }
            return null;
        }

        //5404AE
        /// <summary>
        /// VDraw-Objekt in aldenorVektor_3D umwandeln.
        /// von tgcDXF nach aldenorCL
        /// Koordinaten entsprechen der Bildschirmansicht, das heißt auf Ost/Nord/Lage projektierte Werte aber gedreht/verschoben durch Ansicht
        /// funktioniert für folgende Typen:
        /// Line, Lwpolyline, arc, circle, polyline (closed vorhanden, funktioniert aber nur für polyline ohne Breite ), ellipse (fals Floor==0)
        /// geändert 25.11.09   CLIN_PolyVek3D_2 -> aldenor.GEO.PolyLine3D
        /// </summary>
        /// <param name="clVdDocument" />
        /// <param name="vdHndl" /> Handle des Objektes
        /// <returns></returns>
        public static PolyLine3D GetPolyVekFromEntity(
                                vdDocument clVdDocument,
                                vdHandle vdHndl,
                                bool bImUhrzeigerSinn)
        {
            PolyLine3D PolyVek = null;
            // A null handle returns null at once; an unresolved handle passes null on to the
            // object overload.
            if (vdHndl == null)
            {
                return PolyVek;
            }

            PolyVek = GetPolyVekFromEntity(
                        clVdDocument.FindFromHandle(vdHndl, typeof(vdObject)),
                        bImUhrzeigerSinn);

            return PolyVek;
        }


        //21834C
        public static void GetLayerAndColor(
                            vdDocument clVdDocument,
                            vdHandle vdHndl,
                            out string csLayer,
                            out int nColorIndex)
        {
            // The defaults "0" and 6 remain when the handle is null or does not resolve to a
            // vdFigure. Otherwise the figure's layer name and pen color index replace them.
            csLayer = "0";
            nColorIndex = 6;
            
            if (vdHndl == null)
            {
                return;
            }

            vdFigure VdFigure = (vdFigure)clVdDocument.FindFromHandle(
                                                    vdHndl,
                                                    typeof(vdFigure));
            if (VdFigure == null)
            {   // Kein Figure
                return;
            }

            csLayer = VdFigure.Layer.Name;
            nColorIndex = VdFigure.PenColor.ColorIndex;
        }

        //5009B5
        public static bool IsHighLighted(
                            vdDocument clVdDocument,
                            vdHandle vdHndl)
        {
            // Returns false for a null handle, an unresolved handle and a figure that is not
            // highlighted alike, so callers cannot tell these cases apart.
            if (vdHndl == null)
            {
                return false;
            }

            vdFigure VdFigure = (vdFigure)clVdDocument.FindFromHandle(vdHndl, typeof(vdFigure));
            if (VdFigure == null)
            {   // Kein Figure
                return false;
            }

            return VdFigure.HighLight;
        }

        //353ACF
        public static void HighLightEntity(
                            vdDocument clVdDocument,
                            vdHandle vdHndl,
                            bool bHighlight)
        {
            // After the highlight flag changes, Invalidate is called on the same figure. Null or
            // unresolved handles are ignored without feedback.
            if (vdHndl == null)
            {
                return;
            }

            vdFigure VdFigure = (vdFigure)clVdDocument.FindFromHandle(vdHndl, typeof(vdFigure));
            if (VdFigure == null)
            {   // Kein Figure
                return;
            }

            VdFigure.HighLight = bHighlight;
            VdFigure.Invalidate();
        }

        //5868CE
        /// <summary>
        /// Mehrere Figuren Highlighten.
        /// </summary>
        /// <param name="VdSelection"></param>
        /// <param name="bOn"></param>
        public static void HighLightEntities( vdSelection VdSelection, bool bOn )
        {
            // Each figure is handled inside its own try, so a failure on one entry does not stop
            // the loop for the remaining ones.
            for (int i = 0; i < VdSelection.Count; i++)
            {
                try
                {
                    vdFigure VdFigure = VdSelection[i];
                    VdFigure.HighLight = bOn;
                    VdFigure.Invalidate();
                }
                catch
                {
                }
            }
        }
        //5B28D2
        /// <summary>
        /// Mehrere Figuren Highlighten.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="liObjects"></param>
        /// <param name="bOn"></param>
        public static void HighLightEntities(
                            vdDocument clVdDocument,
                            List<vdHandle> liObjects,
                            bool bOn)
        {

            // Every handle is resolved separately. A handle that does not resolve gives a null
            // figure, the resulting exception is swallowed, and processing continues with the next
            // entry.
            for (int i = 0; i < liObjects.Count; i++)
            {
                try {
                    vdFigure VdFigure = (vdFigure)clVdDocument.FindFromHandle(liObjects[i], typeof(vdFigure));
                    VdFigure.HighLight = bOn;
                    VdFigure.Invalidate();
                }
                catch
                {
                }
            }
        }

        public static void DraufSichtWelt(vdDocument clVdDocument)
        {
            clVdDocument.CommandAction.View3D("VWORLD");    // Ansicht oben
        }
        //385F99
        /// <summary>
        /// Führt ein Zoomwindow im Hauptkonstruktionsfeld aus.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="PktUl"></param>
        /// <param name="PktOr"></param>
        /// <returns></returns>
        public static bool ZoomWindow(
                        vdDocument clVdDocument,
                        Point3D PktUl,
                        Point3D PktOr)
        {
            // With a split layout the zoom goes to its active viewport, otherwise to the layout
            // itself. Both corners are flattened to Z = 0, so only X and Y count. The method
            // returns true in every case.
            if (clVdDocument.ActiveLayOut is vdLayoutSplit)
            {
                clVdDocument.ActiveLayOut.ActiveViewPort.ZoomWindow(
                new gPoint(PktUl.X, PktUl.Y, 0.0), new gPoint(PktOr.X, PktOr.Y, 0.0));
            }
            else
            {
                clVdDocument.ActiveLayOut.ZoomWindow(
                  new gPoint(PktUl.X, PktUl.Y, 0.0), new gPoint(PktOr.X, PktOr.Y, 0.0));
            }

            return true;
        }

        //58455D
        /// <summary>
        /// prüft ob Datei existert
        /// </summary>
        /// <param name="szFileName"></param>
        /// <param name="csFullFilename"></param>
        /// <returns></returns>
        public static bool FileExist(
                        string szFileName,
                        out string csFullFilename)
        {
            // The out name is "" on failure and szFileName unchanged on success. No directory
            // search takes place, so File.Exists resolves a relative name against the current
            // working directory.
            csFullFilename = "";
            if (File.Exists(szFileName))
            {
                csFullFilename = szFileName;
                return true;
            }
            return false;
        }

        //305006
        public static void DeleteEntities(
                            vdDocument clVdDocument,
                            List<vdHandle> liEntities)
        {
            // Each figure is marked Deleted, then Update and Invalidate are called on it. The
            // per-entry try keeps one unresolved handle from stopping the loop for the rest.
            for (int i = 0; i < liEntities.Count; i++)
            {
                try {
                    vdFigure VdFigure = (vdFigure)clVdDocument.FindFromHandle(liEntities[i], typeof(vdFigure));
                    VdFigure.Deleted = true;
                    VdFigure.Update();
                    VdFigure.Invalidate();
                }
                catch
                {
                }
            }
        }

        //3A2EA5
        /// <summary>
        /// Ein Object löschen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="VdHandle"></param>
        public static void DeleteEntitiy(
                            vdDocument clVdDocument,
                            vdHandle VdHandle)
        {
            // Same steps as DeleteEntities for a single handle. Any failure, such as a handle that
            // does not resolve, is swallowed, so the call gives no feedback.
            try
            {
                vdFigure VdFigure = (vdFigure)clVdDocument.FindFromHandle(VdHandle, typeof(vdFigure));
                VdFigure.Deleted = true;
                VdFigure.Update();
                VdFigure.Invalidate();
            }
            catch
            {
            }
        }

        //007200
        public static bool IsBlockRefObject(
                            vdObject vdObj)
        {
            // Exact-type test against vdInsert, the block reference type, done by IsTypeOf.
            return IsTypeOf(vdObj, typeof(vdInsert));
        }
        //034503
        public static bool IsBlockRefObject(
                        vdDocument clVdDocument,
                        vdHandle vdHndl)
        {
            return IsTypeOf(clVdDocument, vdHndl, typeof(vdInsert));
        }

        //2D7B70
        public static bool BlockExist(
                        string csBlockNameOrPath,
                        vdDocument clVdDocument)
        {
            // Strips directory and extension so that a path and a bare name find the same block:
            // "sym\Mast.dxf" and "Mast" both look up "Mast".
            string csBlockName = Path.GetFileNameWithoutExtension(csBlockNameOrPath);
            if (clVdDocument.Blocks.FindName(csBlockName) == null)
            {
                return false;
            }
            return true;
        }

        //46048E
        public static bool CheckFilePunktsymbol(
                        string csDirectoryName, string csPktSymbol,
                        out string csPktSymbolFileName)
        {   // Verschiedene gültige Erweiterungen in csDirectoryName suchen.
            // Any extension on csPktSymbol is dropped. Then .vdf, .vdcl, .vdml and .dxf are tried
            // in that order in csDirectoryName, and the first existing file wins. For "Mast.dwg"
            // the candidates are Mast.vdf, Mast.vdcl, Mast.vdml and Mast.dxf; on failure the out
            // name is reset to empty.
            csPktSymbolFileName = String.Empty;

            string csPktSymbolFileNameOhneExt = System.IO.Path.GetFileNameWithoutExtension(csPktSymbol);
            csPktSymbolFileName = System.IO.Path.Combine(
                                                csDirectoryName,
                                                csPktSymbolFileNameOhneExt + ".vdf");
            if (System.IO.File.Exists(csPktSymbolFileName))
            {   // gefunden
                return true;
            }

            csPktSymbolFileName = System.IO.Path.Combine(
                                                csDirectoryName,
                                                csPktSymbolFileNameOhneExt + ".vdcl");
            if (System.IO.File.Exists(csPktSymbolFileName))
            {   // gefunden
                return true;
            }
            csPktSymbolFileName = System.IO.Path.Combine(
                                                csDirectoryName,
                                                csPktSymbolFileNameOhneExt + ".vdml");
            if (System.IO.File.Exists(csPktSymbolFileName))
            {   // gefunden
                return true;
            }
            csPktSymbolFileName = System.IO.Path.Combine(
                                                csDirectoryName,
                                                csPktSymbolFileNameOhneExt + ".dxf");
            if (System.IO.File.Exists(csPktSymbolFileName))
            {   // gefunden
                return true;
            }

            csPktSymbolFileName = string.Empty;

            return false;
        }

        //3F1B33
        /// <summary>
        /// Prüft in verschiedenen Directories in csDirectoryName nach csPktSymbol
        /// Wenn vorhanden csPktSymbolFileName setzen!
        /// liefert true wenn gefunden
        /// </summary>
        /// <param name="csDirectoryNames"></param>
        /// <param name="csPktSymbol"></param>
        /// <param name="csPktSymbolFileName"></param>
        /// <returns></returns>
        public static bool CheckFilePunktsymbol(
                        List<string> csDirectoryNames, string csPktSymbol, out string csPktSymbolFileName)
        {
            // Directories are tried in list order, and null or empty entries are skipped. The
            // first directory holding any matching file wins, even if a later directory has a file
            // whose extension comes earlier in the search order. With an empty list or no match,
            // the out name stays empty.
            csPktSymbolFileName = System.String.Empty;

            for (int i = 0; i < csDirectoryNames.Count; i++)
            {
                string d = csDirectoryNames[i];
                if (string.IsNullOrEmpty(d)) continue;
                if (CheckFilePunktsymbol(d, csPktSymbol, out csPktSymbolFileName))
                {   // gefunden
                    return true;
                }
            }

            return false;
        }
        //3A1B6F
        /// <summary>
        /// Begin für LuGeReader muss schon Blöcke enthalten. 
        /// Prüft in verschiedenen Directories in csDirectoryName nach csPktSymbol
        /// Wenn vorhanden csPktSymbolFileName setzen!
        /// liefert true wenn gefunden
        /// ( PktSym_0.dwg oder erste vdb )
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csDirectories"></param>
        /// <param name="csPktSymbol"></param>
        /// <param name="csPktSymbolFileName"></param>
        /// <returns></returns>
        public static bool PunktSymbolDateiExist(
                            vdDocument clVdDocument,
                            List<string> csDirectories,
                            string csPktSymbol, out string csPktSymbolFileName)
        {
            // A block already present in the document takes precedence over files, and csPktSymbol
            // itself is then returned as the name rather than a file path. Directories are
            // searched only when the block is missing, and false means neither a block nor a file
            // exists. The returned string is therefore either a block name or a path.
            csPktSymbolFileName = System.String.Empty;

            // Wenn schon vorhanden immer zellen aus Block nehmen
            if (!BlockExist(csPktSymbol, clVdDocument))
            {
                string csFoundPktSymbolFileName = String.Empty;
                if (CheckFilePunktsymbol(csDirectories, csPktSymbol, out csFoundPktSymbolFileName))
                {   // Nicht im Suchpfad?
                    csPktSymbolFileName = csFoundPktSymbolFileName;
                }
                else
                {   // Block muss geben sein!
                    return false;
                }
            }
            else
            {
                csPktSymbolFileName = csPktSymbol;
            }
            return true;
        }

        //0A4F01
        /// <summary>
        /// Koordinate von VDraw-Punktsymbol holen
        /// </summary>
        /// <param name="vdObj"></param>
        /// <param name="clPoint"></param>
        /// <returns></returns>
        public static bool GetBlockRefInsertPosition(
                            vdObject vdObj,
                            out Point3D clPoint)
        {
            // Works like GetVDrawPointPosition, but for exact vdInsert objects: clPoint receives
            // the block reference's InsertionPoint, and any failure yields false with the default
            // point.
            clPoint = new Point3D();
            if (vdObj == null)
            {
                return false;
            }

            if (!IsBlockRefObject(vdObj))
            {
                return false;
            }

            try
            {
                vdInsert clBlockRef = (vdInsert)vdObj;
                clPoint.Set(clBlockRef.InsertionPoint.x, clBlockRef.InsertionPoint.y, clBlockRef.InsertionPoint.z);
                return true;
            }
            catch
            {
            }
            return false;
        }

        //3E5AA9
        /// <summary>
        /// liefert InsertionPoint
        /// </summary>
        /// <param name="VdInsert"></param>
        /// <returns></returns>
        public static Point3D BlockInsertionPoint(
                                vdInsert VdInsert)
        {
            // Has no type or null check of its own, so the caller must pass a valid vdInsert.
            return New_Point3D(VdInsert.InsertionPoint);
        }
    }
}
