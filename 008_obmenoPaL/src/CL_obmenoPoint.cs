/*
 * Holds one surveyed point: its coordinates kept to three decimals, its attributes, a container of
 * control points and the keys of the terrain models it belongs to. The string properties return
 * each coordinate with two decimals, either in the current culture or always with a period. The
 * draw methods insert a block symbol into the drawing document with XData built by Get_XData and
 * keep the returned handle in the attributes. Update later uses those attributes to move the same
 * block when the coordinates change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using obmeno.Util;

using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Geometry;

using aldenor.DGM;
using aldenor.GEO;
using aldenor.VDRAW;

namespace obmeno.PaL
{
    [Serializable()]
    public class CL_obmenoPoint                                                                         // obmeno Punkt
    {
        /// <summary>
        /// Created once and never replaced by the setter, which writes only into its components, so
        /// code holding the returned reference sees later changes.
        /// </summary>
        private aldenor.GEO.Point3D m_obmenoPoint = new aldenor.GEO.Point3D();                                  // obmeno 3D Punkt

        public Point3D obmenoPoint
        {
            get
            {
                return m_obmenoPoint;
            }
            // Each coordinate is rounded to three decimals with Math.Round, e.g. 12.34567 becomes
            // 12.346; NaN passes through unchanged.
            set
            {
                m_obmenoPoint.X = Math.Round(value.X, 3);
                m_obmenoPoint.Y = Math.Round(value.Y, 3);
                m_obmenoPoint.Z = Math.Round(value.Z, 3);
            }
        }

        public CL_PaL_PointAttributes Attributes { get; set; }                          // Attribute des Punktes
        public CL_obmenoPointContainer ControlPoints { get; set; }                         // Kontrollpunkte
        public List<int> KeysOfDedicatedDgms { get; set; }                              // alle Punkte einer Punktwolke haben als
                                                                                        // Eigenschaft die DGM_Key's des aktuellen
                                                                                        // und des oder der Vorgängerdgme.
                                                                                        // So kann die Punktwolke des aktuellen
                                                                                        // Dgm gezeichnet oder gelöscht werden.
                                                                                        // Man braucht dies z.B., wenn man alte Dgm's
                                                                                        // fortechrittsorientiert aktualisiert.
                                                                                        // Ansonsten verwirrt das DPDatenEingabeWerkzeug
                                                                                        // den Anwender, da es sowohl die Punkte des
                                                                                        // alten als auch des neuen Dgm's zeigt.

        public CL_obmenoPoint()
        {
            // The setter copies the new instance's coordinates into the field's existing instance;
            // the new instance itself is not kept.
            obmenoPoint = new Point3D();
            Attributes = new CL_PaL_PointAttributes();
            ControlPoints = new CL_obmenoPointContainer();
            KeysOfDedicatedDgms = new List<int>();
        }

        public CL_obmenoPoint(Point3D clNewPoint)
        {
            // The copy is then rounded by the setter, so the given point's values are stored to
            // three decimals and the caller's object is not kept.
            obmenoPoint = new Point3D(clNewPoint);
            Attributes = new CL_PaL_PointAttributes();
            ControlPoints = new CL_obmenoPointContainer();
            KeysOfDedicatedDgms = new List<int>();
        }

        /// <summary>
        /// Takes code, layer, scale and the relative symbol path from the symbol; description and
        /// point number stay at the attribute defaults.
        /// </summary>
        internal CL_obmenoPoint(Point3D clNewPoint, CL_obmenoPointSymbol clPointSymbol)
        {
            obmenoPoint = new Point3D(clNewPoint);
            Attributes = new CL_PaL_PointAttributes();
            ControlPoints = new CL_obmenoPointContainer();
            KeysOfDedicatedDgms = new List<int>();

            Attributes.Code = clPointSymbol.Code;
            Attributes.Layername = clPointSymbol.Layername;
            Attributes.Scale = clPointSymbol.Scale;
            Attributes.Symbol = clPointSymbol.PathRelative_Symbol;
        }

        /// <summary>
        /// Differs from the public overload below only in access and argument order.
        /// </summary>
        internal CL_obmenoPoint(Point3D clNewPoint, CL_obmenoPointSymbol clPointSymbol, string csPointNo)
        {
            obmenoPoint = new Point3D(clNewPoint);
            Attributes = new CL_PaL_PointAttributes();
            ControlPoints = new CL_obmenoPointContainer();
            KeysOfDedicatedDgms = new List<int>();

            Attributes.PointNo = csPointNo;
            Attributes.Code = clPointSymbol.Code;
            Attributes.Layername = clPointSymbol.Layername;
            Attributes.Scale = clPointSymbol.Scale;
            Attributes.Symbol = clPointSymbol.PathRelative_Symbol;
        }

        public CL_obmenoPoint(Point3D clNewPoint, string csPointNo, CL_obmenoPointSymbol clPointSymbol)
        {
            obmenoPoint = new Point3D(clNewPoint);
            Attributes = new CL_PaL_PointAttributes();
            ControlPoints = new CL_obmenoPointContainer();
            KeysOfDedicatedDgms = new List<int>();

            Attributes.PointNo = csPointNo;
            Attributes.Code = clPointSymbol.Code;
            Attributes.Layername = clPointSymbol.Layername;
            Attributes.Scale = clPointSymbol.Scale;
            Attributes.Symbol = clPointSymbol.PathRelative_Symbol;
        }

        /// <summary>
        /// Uses the current culture, so the separator may be a comma: 12.346 gives 12.35 or 12,35.
        /// </summary>
        public string X2String
        {
            get
            {
                return obmenoPoint.X.ToString("F2");
            }
        }
        public string Y2String
        {
            get
            {
                return obmenoPoint.Y.ToString("F2");
            }
        }
        public string Z2String
        {
            get
            {
                return obmenoPoint.Z.ToString("F2");
            }
        }
        public string X2String_CultureInfo_InvariantCulture
        {
            get
            {
                return ConvertDoubleToString_CultureInfo_InvariantCulture(obmenoPoint.X);
            }
        }
        public string Y2String_CultureInfo_InvariantCulture
        {
            get
            {
                return ConvertDoubleToString_CultureInfo_InvariantCulture(obmenoPoint.Y);
            }
        }
        public string Z2String_CultureInfo_InvariantCulture
        {
            get
            {
                return ConvertDoubleToString_CultureInfo_InvariantCulture(obmenoPoint.Z);
            }
        }

        /// <summary>
        /// Always uses a period and two decimals, so the text is the same on any machine: 12.346
        /// gives 12.35.
        /// </summary>
        private string ConvertDoubleToString_CultureInfo_InvariantCulture(double doWert)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2}", doWert);
        }

        public void AddControlPoint(CL_obmenoPoint clNewObmenoPoint)
        {
            ControlPoints.Add(clNewObmenoPoint);
        }

        /// <summary>
        /// Adds the points one at a time in list order; a null list throws.
        /// </summary>
        public void AddControlPoints(List<CL_obmenoPoint> clNewObmenoPoints)
        {
            for (int i = 0; i < clNewObmenoPoints.Count; i++)
            {
                ControlPoints.Add(clNewObmenoPoints[i]);
            }
        }


        /// <summary>
        /// Changes the stored coordinates through Point3D.Set rather than the rounding setter,
        /// stamps the change time, then moves the block found through the attributes if there is
        /// one.
        /// </summary>
        public void Update(Point3D clNewPoint, vdDocument clVdDocument)
        {
            obmenoPoint.Set(clNewPoint);
            Attributes.LastChangedAt = DateTime.Now;

            // The figure is cast to vdInsert; when VdrawFigure yields null, only the stored data
            // changes.
            vdInsert VdrawBlock = (vdInsert)Attributes.VdrawFigure(clVdDocument);

            if (VdrawBlock != null)
            {
                VdrawBlock.InsertionPoint.SetValue(clNewPoint.X, clNewPoint.Y, clNewPoint.Z);
                VdrawBlock.Invalidate();
                VdrawBlock.Update();
            }
        }

        /// <summary>
        /// Values go in a fixed order (code, description, creation time, precision, device info),
        /// which fixes their positions in the XData; the enum value becomes the integer id.
        /// </summary>
        public CL_aldenorXData Get_XData(string csApplicationName, string csTheme, eOBMENO_XDataID eXDataID)
        {
            CL_aldenorXData clXData = new CL_aldenorXData(csApplicationName, csTheme, (int)eXDataID);

            clXData.Add(Attributes.Code);
            clXData.Add(Attributes.Description);
            clXData.Add(Attributes.CreatedAt.ToString("dd.MM.yyyy HH:mm:ss"));
            clXData.Add(Attributes.Precision);
            clXData.Add(Attributes.DeviceInfo);

            return clXData;
        }

        public void Draw(vdDocument clVdDocument, string csBlockPktSymbol, string csApplicationName, string csTheme)
        {
            vdHandle HDL = null;

            CL_aldenorXData clXData = Get_XData(csApplicationName, csTheme, eOBMENO_XDataID.Point);

            // A point with any NaN coordinate is not drawn and keeps its previous handle.
            if (double.IsNaN(obmenoPoint.X) || double.IsNaN(obmenoPoint.Y) || double.IsNaN(obmenoPoint.Z))
            {
                return;
            }
            // A point number that is not blank selects the insert overload that also takes the
            // number; otherwise the block goes in without it, with rotation 0 in both cases.
            if (!String.IsNullOrWhiteSpace(Attributes.PointNo))
            {
                HDL = CL_aldenorVDRAW.BlockInsert_HDL(clVdDocument,
                                                 csBlockPktSymbol,
                                                 obmenoPoint,
                                                 Attributes.Scale,
                                                 0.0,
                                                 Attributes.Layername,
                                                 Attributes.PointNo,
                                                 clXData);

            }
            else
            {
                HDL = CL_aldenorVDRAW.BlockInsert_HDL(clVdDocument,
                                                 csBlockPktSymbol,
                                                 obmenoPoint,
                                                 Attributes.Scale,
                                                 0.0,
                                                 Attributes.Layername,
                                                 clXData);

            }
            // The new handle replaces the old one without touching the figure that the old one
            // referred to.
            Attributes.m_VdHandle = HDL;
        }

        /// <summary>
        /// Same branches as Draw, with the symbol colour built from the attributes' red, green and
        /// blue values.
        /// </summary>
        public void DrawWithSymbolColor(vdDocument clVdDocument, string csBlockPktSymbol, string csApplicationName, string csTheme)
        {
            vdHandle HDL = null;

            CL_aldenorXData clXData = Get_XData(csApplicationName, csTheme, eOBMENO_XDataID.Point);

            if (!String.IsNullOrWhiteSpace(Attributes.PointNo))
            {
                HDL = CL_aldenorVDRAW.BlockInsert_HDL(clVdDocument,
                                                 csBlockPktSymbol,
                                                 obmenoPoint,
                                                 Attributes.Scale,
                                                 0.0,
                                                 Attributes.Layername,
                                                 Attributes.PointNo,
                                                 clXData,
                                                 Color.FromArgb(Attributes.SymbolColorValueR,
                                                                Attributes.SymbolColorValueG,
                                                                Attributes.SymbolColorValueB));

            }
            else
            {
                HDL = CL_aldenorVDRAW.BlockInsert_HDL(clVdDocument,
                                                 csBlockPktSymbol,
                                                 obmenoPoint,
                                                 Attributes.Scale,
                                                 0.0,
                                                 Attributes.Layername,
                                                 clXData,
                                                 Color.FromArgb(Attributes.SymbolColorValueR,
                                                                Attributes.SymbolColorValueG,
                                                                Attributes.SymbolColorValueB));

            }
            Attributes.m_VdHandle = HDL;
        }

        /// <summary>
        /// Places the block at the given point's coordinates, but with this point's scale, layer,
        /// number and XData, and stores the handle on this point.
        /// </summary>
        private void DrawControlPoint(vdDocument clVdDocument, string csBlockPktSymbol, string csApplicationName, string csTheme,
            CL_obmenoPoint Point, eOBMENO_XDataID xData)
        {
            CL_aldenorXData clXData = Get_XData(csApplicationName, csTheme, eOBMENO_XDataID.Point);

            vdHandle HDL = null;

            if (!String.IsNullOrWhiteSpace(Attributes.PointNo))
            {
                HDL = CL_aldenorVDRAW.BlockInsert_HDL(clVdDocument,
                                                 csBlockPktSymbol,
                                                 Point.obmenoPoint,
                                                 Attributes.Scale,
                                                 0.0,
                                                 Attributes.Layername,
                                                 Attributes.PointNo,
                                                 clXData);

            }
            else
            {
                HDL = CL_aldenorVDRAW.BlockInsert_HDL(clVdDocument,
                                                 csBlockPktSymbol,
                                                 Point.obmenoPoint,
                                                 Attributes.Scale,
                                                 0.0,
                                                 Attributes.Layername,
                                                 clXData);

            }
            Attributes.m_VdHandle = HDL;
        }

        /// <summary>
        /// Attributes and control points are copied by their own Clone methods, and the coordinates
        /// by value through the rounding setter.
        /// </summary>
        public CL_obmenoPoint Clone()
        {
            return new CL_obmenoPoint
            {
                Attributes = this.Attributes.Clone(),
                ControlPoints = this.ControlPoints.Clone(),
                KeysOfDedicatedDgms = this.KeysOfDedicatedDgms,

                obmenoPoint = new Point3D(this.obmenoPoint.X, this.obmenoPoint.Y, this.obmenoPoint.Z)
            };

        }
    }
}
