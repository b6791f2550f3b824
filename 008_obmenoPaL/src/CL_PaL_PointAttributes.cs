/*
 * Attribute records for drawing entities. The base class holds code, description, layer,
 * attachment, symbol color, timestamps, a data identifier and a VectorDraw handle that links the
 * record to a figure in a vdDocument. The point class derives from it and adds point number,
 * scale, precision, device info and a WGS84 position. Only the Update methods refresh
 * LastChangedAt; plain property setters leave it alone.
 */
using System;

namespace obmeno.PaL
{
    /// <summary>
    /// Subclass constructors run this constructor first and then overwrite obmenoXDataID with their
    /// own identifier.
    /// </summary>
    [Serializable]
    public class CL_PaL_BaseAttributes
    {
		public CL_PaL_BaseAttributes()
		{
			Code = string.Empty;
			Description = string.Empty;
			Layername = "OBMENO_Geo";
			Attachment = string.Empty;
			Symbol = string.Empty;
			SymbolColorValueR = 0;
			SymbolColorValueG = 0;
			SymbolColorValueB = 0;
			CreatedAt = DateTime.Now;
			LastChangedAt = DateTime.Now;
			obmenoXDataID = eOBMENO_XDataID.Unkown;
			m_VdHandle = null;
		}
		public string Code { get; set; }
		public string Description { get; set; }
		public string Layername { get; set; }
		public string Attachment { get; set; }
		public string Symbol { get; set; }
		public int SymbolColorValueR { get; set; }
		public int SymbolColorValueG { get; set; }
		public int SymbolColorValueB { get; set; }
		public eOBMENO_XDataID obmenoXDataID { get; set; }
		public DateTime CreatedAt { get; set; }
		public DateTime LastChangedAt { get; set; }
		/// <summary>
		/// Excluded from binary and XML serialization, so after a round trip this is null and
		/// VdrawFigure returns null until SetHandle is called.
		/// </summary>
		[NonSerialized]
		[System.Xml.Serialization.XmlIgnore]
		public VectorDraw.Professional.vdObjects.vdHandle m_VdHandle;
		public VectorDraw.Professional.vdObjects.vdHandle VdrawHandle { get { return m_VdHandle; } }
		public void SetHandle(ulong number)
		{
			m_VdHandle = new VectorDraw.Professional.vdObjects.vdHandle(number);
		}
		/// <summary>
		/// Returns null when no handle is set; otherwise looks up the figure in the given document
		/// by handle.
		/// </summary>
		public VectorDraw.Professional.vdPrimaries.vdFigure VdrawFigure(VectorDraw.Professional.vdObjects.vdDocument clVdDocument)
		{
			VectorDraw.Professional.vdPrimaries.vdFigure fgVd = null;
			if (m_VdHandle != null)
			{
				fgVd = (VectorDraw.Professional.vdPrimaries.vdFigure)clVdDocument.FindFromHandle(m_VdHandle, typeof(VectorDraw.Professional.vdPrimaries.vdFigure));
			}
			return fgVd;
		}
		/// <summary>
		/// Switches the figure's highlight on or off and then calls Invalidate and Update on it.
		/// Does nothing if no figure is returned.
		/// </summary>
		public void HighLight(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, bool bOn)
		{
			var fDrw = VdrawFigure(clVdDocument);
			if (fDrw != null)
			{
				fDrw.HighLight = bOn;
				fDrw.Invalidate();
				fDrw.Update();
			}
		}
		/// <summary>
		/// Each Update method stamps LastChangedAt with the current local time. Assigning the
		/// properties directly does not.
		/// </summary>
		public void UpdateCode(string csNewCode)
		{
			Code = csNewCode;
			LastChangedAt = DateTime.Now;
		}
		public void UpdateDescription(string csNewDescription)
		{
			Description = csNewDescription;
			LastChangedAt = DateTime.Now;
		}
		public void UpdateLayername(string csNewLayername)
		{
			Layername = csNewLayername;
			LastChangedAt = DateTime.Now;
		}
		public void UpdateAttachment(string csNewAttachment)
		{
			Attachment = csNewAttachment;
			LastChangedAt = DateTime.Now;
		}
		public void UpdateSymbolColor(int newSymbolColorValueR, int newSymbolColorValueG, int newSymbolColorValueB)
		{
			SymbolColorValueR = newSymbolColorValueR;
			SymbolColorValueG = newSymbolColorValueG;
			SymbolColorValueB = newSymbolColorValueB;
			LastChangedAt = DateTime.Now;
		}
		/// <summary>
		/// Sets code, description and layer under a single timestamp. The point class overloads it
		/// to also take a point number.
		/// </summary>
		public void Update(string csNewCode, string csNewDescription, string csNewLayername)
		{
			Code = csNewCode;
			Description = csNewDescription;
			Layername = csNewLayername;
			LastChangedAt = DateTime.Now;
		}
    }
	/// <summary>
	/// Zusatzinformationen die ein normales Geo-Punkt haben muß
	/// </summary>
	[Serializable]
	public class CL_PaL_PointAttributes : CL_PaL_BaseAttributes
	{
		/// <summary>
		/// Calls the base constructor first and then overrides its identifier with Point. Scale
		/// starts at 1.0 and WGS84 starts at 0,0,0.
		/// </summary>
		public CL_PaL_PointAttributes():base()
		{
			PointNo = string.Empty;
			Scale = 1.0;
			Precision = string.Empty;
			DeviceInfo = string.Empty;
			WGS84 = new WGS84Point();
			obmenoXDataID = eOBMENO_XDataID.Point;
		}
		public string PointNo { get; set; }
		public double Scale { get; set; }
		public string Precision { get; set; }
		public string DeviceInfo { get; set; }
		public WGS84Point WGS84 { get; set; }
		public void UpdatePointNo(string csNewPointNo)
		{
			PointNo = csNewPointNo;
			LastChangedAt = DateTime.Now;
		}

		public void Update(string csNewCode, string csNewDescription, string csNewLayername, string csNewPointNo)
		{
			PointNo = csNewPointNo;
			Code = csNewCode;
			Description = csNewDescription;
			Layername = csNewLayername;
			LastChangedAt = DateTime.Now;
		}

		/// <summary>
		/// Copies every base and point property, including the handle and both timestamps, so the
		/// copy keeps the source's CreatedAt. WGS84 is assigned by reference, so both records share
		/// one WGS84Point and a change to its L, B or H shows in both.
		/// </summary>
		public CL_PaL_PointAttributes Clone()
		{
			CL_PaL_PointAttributes a = new CL_PaL_PointAttributes();
			a.Attachment = this.Attachment;
			a.Code = this.Code;
			a.CreatedAt = this.CreatedAt;
			a.Description = this.Description;
			a.DeviceInfo = this.DeviceInfo;
			a.LastChangedAt = this.LastChangedAt;
			a.Layername = this.Layername;
			a.m_VdHandle = this.m_VdHandle;
			a.obmenoXDataID = this.obmenoXDataID;
			a.PointNo = this.PointNo;
			a.Precision = this.Precision;
			a.Scale = this.Scale;
			a.Symbol = this.Symbol;
			a.SymbolColorValueR = this.SymbolColorValueR;
			a.SymbolColorValueG = this.SymbolColorValueG;
			a.SymbolColorValueB = this.SymbolColorValueB;
			a.WGS84 = this.WGS84;
			return a;
		}

		/// <summary>
		/// Ignores the instance it is called on and copies clToClone the same way as Clone(). A
		/// null argument throws NullReferenceException.
		/// </summary>
		public CL_PaL_PointAttributes Clone(CL_PaL_PointAttributes clToClone)
		{
			CL_PaL_PointAttributes a = new CL_PaL_PointAttributes();
			a.Attachment = clToClone.Attachment;
			a.Code = clToClone.Code;
			a.CreatedAt = clToClone.CreatedAt;
			a.Description = clToClone.Description;
			a.DeviceInfo = clToClone.DeviceInfo;
			a.LastChangedAt = clToClone.LastChangedAt;
			a.Layername = clToClone.Layername;
			a.m_VdHandle = clToClone.m_VdHandle;
			a.obmenoXDataID = clToClone.obmenoXDataID;
			a.PointNo = clToClone.PointNo;
			a.Precision = clToClone.Precision;
			a.Scale = clToClone.Scale;
			a.Symbol = clToClone.Symbol;
			a.SymbolColorValueR = clToClone.SymbolColorValueR;
			a.SymbolColorValueG = clToClone.SymbolColorValueG;
			a.SymbolColorValueB = clToClone.SymbolColorValueB;
			a.WGS84 = clToClone.WGS84;
			return a;
		}
	}
}
