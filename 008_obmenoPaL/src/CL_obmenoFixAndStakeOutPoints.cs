/*
 * Manages two point sets, fixed reference points and stake-out points, each held in its own
 * container. ReadCsv fills either set from a delimited coordinate file. It guesses the separator,
 * column layout and decimal mark from the first non-empty line. Draw hands each point its set's
 * symbol block path, built under RootPath, and Select_Point maps a picked drawing item back to the
 * point in either set. Fixpoint_WriteToCsv exports only the fix points, and ConvertCsvtoKoo
 * rewrites a delimited file as a blank-separated one. CL_obmenoPointSymbol carries a symbol's
 * code, relative paths, scale and layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using obmeno.PaL.VDTools;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using aldenor.GEO;
using aldenor.VDRAW;
using obmeno.Util;
using System.IO;
using OBMENOMessageBoxen;
using System.Windows.Forms;
using LINQtoCSV;
using System.Globalization;
using obmeno.PalCollections;
using System.Drawing;
using System.Text.RegularExpressions;


namespace obmeno.PaL
{
	/// <summary>
	/// Both containers start empty and stay separate: a point read as ReferencePoint goes only to
	/// FixPoints, and a point read as StakeOutPoint goes only to StakeOutPoints.
	/// </summary>
	public class CL_obmenoFixAndStakeOutPoints
	{
		#region Fields
		#endregion //Fields

		#region Properties
		/// <summary>
		/// Base folder that Draw joins with a symbol's relative block path; only the constructor
		/// taking a path sets it.
		/// </summary>
		public string RootPath { get; set; }
		/// <summary>
		/// Symbol given to every fix point ReadCsv creates, and the source of the block path Draw
		/// uses for fix points.
		/// </summary>
		public CL_obmenoPointSymbol DefaultFixPointSymbol { get; set; }
		public CL_obmenoPointSymbol DefaultStakeOutPointSymbol { get; set; }
		#endregion //Properties

		#region PrivateMembers
		private CL_obmenoPointContainer m_FixPoints = new CL_obmenoPointContainer();
		/// <summary>
		/// Swapping the container through this setter changes what Select_Point, Draw and
		/// Fixpoint_WriteToCsv see, since they all read the backing field.
		/// </summary>
		public CL_obmenoPointContainer FixPoints
		{
			get { return this.m_FixPoints; }
			set { this.m_FixPoints = value; }
		}
		private CL_obmenoPointContainer m_StakeOutPoints = new CL_obmenoPointContainer();
		public CL_obmenoPointContainer StakeOutPoints
		{
			get { return this.m_StakeOutPoints; }
			set { this.m_StakeOutPoints = value; }
		}
        #endregion //PrivateMembers

        #region Constructors
        /// <summary>
        /// The symbol paths stay relative and Draw joins them with csRootPath. Both default symbols
        /// get a null collection, so their FullFilename cannot resolve, and this class builds block
        /// paths from RootPath itself.
        /// </summary>
        public CL_obmenoFixAndStakeOutPoints(string csRootPath)
		{
			this.RootPath = csRootPath;
			this.DefaultFixPointSymbol = new CL_obmenoPointSymbol("Reference", @"SystemDrawings\PS_Festpunkt.vdcl", 0.5, "OBMENO_ReferencePoints", null);
			this.DefaultStakeOutPointSymbol = new CL_obmenoPointSymbol("StakeOut", @"SystemDrawings\PS_Absteckpunkt.vdcl", 0.5, "OBMENO_StakeOutPoints", null);
		}

		/// <summary>
		/// Leaves RootPath and both default symbols null, so they must be assigned before ReadCsv
		/// or Draw is used.
		/// </summary>
		public CL_obmenoFixAndStakeOutPoints()
		{
			
		}
        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Interactive pick: same as the overload with no preset point.
        /// </summary>
        public vdHandle Select_Point(vdDocument clVdDocument, string csPrompt, out CL_obmenoPoint clPoint)
        {
			return this.Select_Point(clVdDocument, csPrompt, out clPoint, null);
        }



        /// <summary>
        /// With SelectedPoint null the user picks in the drawing; otherwise the item at that point
        /// is taken.
        /// </summary>
        public vdHandle Select_Point(vdDocument clVdDocument, string csPrompt, out CL_obmenoPoint clPoint, gPoint SelectedPoint)
        {
            vdHandle objPoint = null;
            Point3D Koo = null;
            bool isCurve = false;
            clPoint = null;
			StatusCode eStatus;
            if (SelectedPoint == null)
            {
                eStatus = CL_obmenoVDRAW.PickDrawingItem(clVdDocument, ref objPoint, out Koo, out isCurve);
            }
            else
            {
                eStatus = CL_obmenoVDRAW.PickDrawingItemFromPoint(clVdDocument, ref objPoint, out Koo, out isCurve, SelectedPoint);
			}
			
			// A cancelled or failed pick throws nothing: it returns a null handle and clPoint
			// stays null.
			if (eStatus != StatusCode.Success)
				return null;

			// Fix points are searched first, so a handle registered in both containers resolves to
			// the fix point.
			clPoint = this.m_FixPoints.GetValue(objPoint);
			if(clPoint == null)
				clPoint = this.m_StakeOutPoints.GetValue(objPoint);

			// An item in neither container is un-highlighted before the exception, so no foreign
			// object is left highlighted.
			if (clPoint == null)
			{
				CL_aldenorVDRAW.HighLightEntity(clVdDocument, objPoint, false);
				objPoint = null;
				throw new Exception("Gewähltes Objekt nicht zulässig");
			}
			// On success the handle stays highlighted for the caller.
			if (objPoint != null)
				CL_aldenorVDRAW.HighLightEntity(clVdDocument, objPoint, true);

			return objPoint;
		}


		/// <summary>
		/// Writes only the fix points, one line each with no header, in the column order set by the
		/// CsvColumn attributes of CL_CSV_PointSymbolOut. A blank path returns false. Any exception
		/// while writing is logged and returns false.
		/// </summary>
		public bool Fixpoint_WriteToCsv(string csFilePath)
		{

			if (string.IsNullOrWhiteSpace(csFilePath))
				return false;

			var PointsOut = new List<CL_CSV_PointSymbolOut>();

			// The en-US culture makes the decimal mark a point whatever the system culture, and
			// the semicolon keeps it apart from the fields.
			CsvFileDescription csvFileDescription = new CsvFileDescription
			{
				SeparatorChar = ';',
				FirstLineHasColumnNames = false,
				EnforceCsvColumnAttribute = true,
				FileCultureInfo = new CultureInfo("en-US")
			};


			foreach (KeyValuePair<int, CL_obmenoPoint> PointEntry in this.m_FixPoints.PointEntries)
			{
				// Rounding applies only to the output, with halves going away from zero; for
				// example, X = 4510.12349 is written as 4510.123 while the stored point keeps full
				// precision.
				PointsOut.Add(new CL_CSV_PointSymbolOut() { id = PointEntry.Value.Attributes.PointNo, pX = Math.Round(PointEntry.Value.obmenoPoint.X, 3, MidpointRounding.AwayFromZero), pY = Math.Round(PointEntry.Value.obmenoPoint.Y, 3, MidpointRounding.AwayFromZero), pZ = Math.Round(PointEntry.Value.obmenoPoint.Z, 3, MidpointRounding.AwayFromZero) });

			}
			try
			{
				CsvContext cc = new CsvContext();
				cc.Write<CL_CSV_PointSymbolOut>(PointsOut, csFilePath, csvFileDescription);


			}
			catch
			{
				Logger.writeToLogFile("PAL to CSV Konvertierung fehlgeschlagen");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Fills the fix or stake-out set from a delimited file. In eDateMode.New the target set is
		/// cleared first; otherwise points are appended. Any other ePunktTyp neither clears nor
		/// adds, yet still returns true. Format errors and empty results show a modal error box and
		/// return false, and points cleared before that stay gone.
		/// </summary>
		public bool ReadCsv(string csFilePath, eDateMode eActDateMode, eOBMENO_XDataID ePunktTyp)
		{

			// Defaults kept when no separator yields four fields: blank separator, short layout,
			// en-US numbers.
			var aktKultur = new CultureInfo("en-US");
			eSeparatorChar enuActSeparator = eSeparatorChar.Leerzeichen;
			ePointDescription ePointDescrp = ePointDescription.koo_short;
			CsvContext cc = new CsvContext();

			if (eActDateMode == eDateMode.New)
			{
				switch (ePunktTyp)
				{
					case eOBMENO_XDataID.ReferencePoint:
						this.m_FixPoints.PointEntries.Clear();
						break;
					case eOBMENO_XDataID.StakeOutPoint:
						this.m_StakeOutPoints.PointEntries.Clear();
						break;
				}
			}

			// Files under four bytes are rejected here, after the New-mode clear above has already
			// run.
			if (new FileInfo(csFilePath).Length < 4)
				return false;

		
			
            // Only the first non-empty line is sampled, and the reader is closed before CsvContext
            // opens the file again by path.
            using (StreamReader sr = new StreamReader(csFilePath))
            {
                var line = sr.ReadLine();
                while (string.IsNullOrEmpty(line) && !sr.EndOfStream)
                {
                    line = sr.ReadLine();
                }
                sr.Close();

                // Every separator that splits the line into at least four fields overwrites the
                // previous choice, so the last match in the dictionary's enumeration wins. The
                // field count picks the layout: 4 short, 5 long, 7 PaL; any other count of four or
                // more keeps the earlier layout. Example, with keys in the listed order: "1 10,5
                // 20,5 3,0" gives four fields by comma and four by blank, so blank wins with
                // koo_short.
                foreach (eSeparatorChar enuSeparatorAct in separatorDict.Keys)
				{
					var splittedLine = line.Split(new[] { separatorDict[enuSeparatorAct] }, StringSplitOptions.RemoveEmptyEntries);
					int lInWords = splittedLine.Count();
					if (splittedLine.Length >= 4)
					{
						if (enuActSeparator != enuSeparatorAct)
						{
							enuActSeparator = enuSeparatorAct;

						}
						if (splittedLine.Length == 4)
						{
							ePointDescrp = ePointDescription.koo_short;
						}
						if (splittedLine.Length == 5)
						{
							ePointDescrp = ePointDescription.koo_long;
						}
						if (splittedLine.Length == 7)
						{
							ePointDescrp = ePointDescription.PaL;
						}
					}
				}


				// Decimal commas are assumed when comma is not the separator and a coordinate field
				// (2nd to 4th) holds a comma, in every layout; commas in the later text fields do not
				// count. Example: "1;10,5;20,5;3,0" and "1;10,5;20,5;3,0;Layer" are read with German
				// culture, "1 10.5 20.5 3.0" and "1;10.5;20.5;3.0;L;C;Baum, alt" stay en-US.
				if (enuActSeparator != eSeparatorChar.Komma)
				{
					if (CL_obmenoPointsAndLines.CoordinateHasComma(line, separatorDict[enuActSeparator]))
					{
						aktKultur = new CultureInfo("DE-de");
					}

				}
			} //// Ende Using StreamReader

			// The separator and culture found from the sampled line are applied to every line of
			// the file.
			CsvFileDescription csvFileDescription = new CsvFileDescription
			{
				SeparatorChar = separatorDict[enuActSeparator],
				FirstLineHasColumnNames = false,
				EnforceCsvColumnAttribute = true,
				FileCultureInfo = aktKultur,
				IgnoreUnknownColumns = true
			};

			// Each layout reads into its own record class. Only koo_short passes the record's code
			// on to the new point; the other two build points from coordinates and the default
			// symbol alone.
			switch (ePointDescrp)
			{
				case ePointDescription.koo_short:

					IEnumerable<CL_CSV_PointKooShort> PointsIn_Short = null;

					try
					{
						PointsIn_Short = cc.Read<CL_CSV_PointKooShort>(csFilePath, csvFileDescription);
					}
					catch (Exception e)
					{
						string msg = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + e.Message;
						ObmenoMessageBox fehlermsg = new ObmenoMessageBox(MsgTitle.Error, buttons: ButLayout.OKbutton, text: msg, point: new Point(0, 0), size: new Size(720, 560));
						fehlermsg.ShowDialog();
						return false;
                    }
					

					try
					{
						// Count() walks the records, so a failure raised during that walk reaches
						// the catch below with the same message; zero records also counts as a
						// wrong format.
						if(PointsIn_Short == null || PointsIn_Short.Count() == 0)
                        {
							string msg = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox fehlermsg = new ObmenoMessageBox(MsgTitle.Error, buttons: ButLayout.OKbutton, text: msg, point: new Point(0, 0), size: new Size(720, 560));
							fehlermsg.ShowDialog();
							return false;
						}
							
					}
					catch (Exception e)
					{
						string msg = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + e.Message;
						ObmenoMessageBox fehlermsg = new ObmenoMessageBox(MsgTitle.Error, buttons: ButLayout.OKbutton, text: msg, point: new Point(0, 0), size: new Size(720, 560));
						fehlermsg.ShowDialog();
						return false;
					}
					


					// Each record becomes a new point with the target set's default symbol; this
					// loop makes no check against points already in the set.
					foreach (var PointIn in PointsIn_Short)
					{
						Point3D Koo = new Point3D(dX: PointIn.pX, dY: PointIn.pY, dZ: PointIn.pZ);
						switch (ePunktTyp)
						{
							case eOBMENO_XDataID.ReferencePoint:
								CL_obmenoPoint newPoint = new CL_obmenoPoint(Koo, this.DefaultFixPointSymbol, PointIn.code);
								this.m_FixPoints.Add(newPoint);
								break;
							case eOBMENO_XDataID.StakeOutPoint:
								CL_obmenoPoint newStakeOutPoint = new CL_obmenoPoint(Koo, this.DefaultStakeOutPointSymbol, PointIn.code);
								this.m_StakeOutPoints.Add(newStakeOutPoint);
								break;
						}
					}
					PointsIn_Short = null;
					break;


				case ePointDescription.koo_long:
					IEnumerable<CL_CSV_PointKooLong> PointsIn_long = null;

					try
					{
						PointsIn_long = cc.Read<CL_CSV_PointKooLong>(csFilePath, csvFileDescription);
					}
					catch (Exception e)
					{
						string msg = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + e.Message;
						ObmenoMessageBox fehlermsg = new ObmenoMessageBox(MsgTitle.Error, buttons: ButLayout.OKbutton, text: msg, point: new Point(0, 0), size: new Size(720, 560));
						fehlermsg.ShowDialog();
						return false;
					}

					try
					{
						if (PointsIn_long == null || PointsIn_long.Count() == 0)
						{
							string msg = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox fehlermsg = new ObmenoMessageBox(MsgTitle.Error, buttons: ButLayout.OKbutton, text: msg, point: new Point(0, 0), size: new Size(720, 560));
							fehlermsg.ShowDialog();
							return false;
						}

					}
					catch (Exception e)
					{
						string msg = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + e.Message;
						ObmenoMessageBox fehlermsg = new ObmenoMessageBox(MsgTitle.Error, buttons: ButLayout.OKbutton, text: msg, point: new Point(0, 0), size: new Size(720, 560));
						fehlermsg.ShowDialog();
						return false;
					}
					foreach (var PointIn in PointsIn_long)
					{
						Point3D Koo = new Point3D(dX: PointIn.pX, dY: PointIn.pY, dZ: PointIn.pZ);
						
						switch (ePunktTyp)
						{
							case eOBMENO_XDataID.ReferencePoint:
								CL_obmenoPoint newPoint = new CL_obmenoPoint(Koo, this.DefaultFixPointSymbol);
								this.m_FixPoints.Add(newPoint);
								break;
							case eOBMENO_XDataID.StakeOutPoint:
								CL_obmenoPoint newStakeOutPoint = new CL_obmenoPoint(Koo, this.DefaultStakeOutPointSymbol);
								this.m_StakeOutPoints.Add(newStakeOutPoint);
								break;
						}
					}
					PointsIn_long = null;
					break;


				// Seven-column layout: only X, Y and Z of each record reach the new point.
				case ePointDescription.PaL:
					IEnumerable<CL_CSV_PointKooPaL> PointsIn_PaL = null;

					try
					{
						PointsIn_PaL = cc.Read<CL_CSV_PointKooPaL>(csFilePath, csvFileDescription);
					}
					catch (Exception e)
					{
						string msg = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + e.Message;
						ObmenoMessageBox fehlermsg = new ObmenoMessageBox(MsgTitle.Error, buttons: ButLayout.OKbutton, text: msg, point: new Point(0, 0), size: new Size(720, 560));
						fehlermsg.ShowDialog();
						return false;
					}
					try
					{
						if (PointsIn_PaL == null || PointsIn_PaL.Count() == 0)
						{
							string msg = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox fehlermsg = new ObmenoMessageBox(MsgTitle.Error, buttons: ButLayout.OKbutton, text: msg, point: new Point(0, 0), size: new Size(720, 560));
							fehlermsg.ShowDialog();
							return false;
						}

					}
					catch (Exception e)
					{
						string msg = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + e.Message;
						ObmenoMessageBox fehlermsg = new ObmenoMessageBox(MsgTitle.Error, buttons: ButLayout.OKbutton, text: msg, point: new Point(0, 0), size: new Size(720, 560));
						fehlermsg.ShowDialog();
						return false;
					}


					foreach (var PointIn in PointsIn_PaL)
					{
						Point3D Koo = new Point3D(dX: PointIn.pX, dY: PointIn.pY, dZ: PointIn.pZ);
						switch (ePunktTyp)
						{
							case eOBMENO_XDataID.ReferencePoint:
								CL_obmenoPoint newPoint = new CL_obmenoPoint(Koo, this.DefaultFixPointSymbol);
								this.m_FixPoints.Add(newPoint);
								break;
							case eOBMENO_XDataID.StakeOutPoint:
								CL_obmenoPoint newStakeOutPoint = new CL_obmenoPoint(Koo, this.DefaultStakeOutPointSymbol);
								this.m_StakeOutPoints.Add(newStakeOutPoint);
								break;
						}
					}
					PointsIn_long = null;
					break;

				default: break;
			}
            
			return true;

		}

        /// <summary>
        /// Conerts csv file to blank separated koords file - for Geopak.
        /// </summary>
        /// <param name="csSourceFilePath">source of csv file</param>
        /// <param name="csTempDir">Destination of koords file</param>
        /// <returns>true, if succeded</returns>
        public bool ConvertCsvtoKoo(string csSourceFilePath, string csTempDir )
		{
			string Text = string.Empty;
			var aktKultur = new CultureInfo("en-US");
			eSeparatorChar enuActSeparator = eSeparatorChar.Leerzeichen;
			CsvContext cc = new CsvContext();

			// Files under four bytes return false and no target file is written.
			if (new FileInfo(csSourceFilePath).Length < 4)
				return false;

			using (StreamReader sr = new StreamReader(csSourceFilePath))
			{
				var line = sr.ReadLine();
				while (string.IsNullOrEmpty(line) && !sr.EndOfStream)
				{
					line = sr.ReadLine();
				}
				sr.Close();

				// Same separator detection as in ReadCsv, without layout or culture: the last
				// separator giving at least four fields wins, and blank is kept if none does.
				foreach (eSeparatorChar enuSeparatorAct in separatorDict.Keys)
				{
					var splittedLine = line.Split(new[] { separatorDict[enuSeparatorAct] }, StringSplitOptions.RemoveEmptyEntries);
					int lInWords = splittedLine.Count();

					if (splittedLine.Length >= 4)
					{
						if (enuActSeparator != enuSeparatorAct)
						{
							enuActSeparator = enuSeparatorAct;

						}

					}

				}
			}
			// The file is read again in full here.
			Text = System.IO.File.ReadAllText(csSourceFilePath);

			string replTerm = string.Empty;
			string result = string.Empty;
			// Any run of blanks, semicolons or tabs, with the commas beside them ("1, 4510.5"), becomes
			// one blank; a lone comma only when the comma is the separator detected above: a decimal
			// comma ("10,5") stays in the number.
			string pattern = enuActSeparator == eSeparatorChar.Komma ? @"[ ,;\t]+" : @"[ ,;\t]*[ ;\t][ ,;\t]*";

			replTerm = " ";

			// Line breaks are outside the character class, so each record stays on its own line.
			// Example with a detected comma: "1,4510.5,20.25,3.0" becomes "1 4510.5 20.25 3.0".
			// With a detected semicolon, "1;10,5;20,5;3,0" becomes "1 10,5 20,5 3,0".
			Regex regex = new Regex(pattern);

			result = regex.Replace(Text, replTerm);

			// csTempDir is used as the full target file path and is overwritten. I/O exceptions
			// from reading or writing reach the caller; on success the method always returns true.
			File.WriteAllText(csTempDir, result);

			return true;

        }


		/// <summary>
		/// Draws one given point, which need not be in either container. The set type only picks
		/// the symbol block and the group name passed on; any other type draws nothing.
		/// </summary>
		public void Draw(vdDocument clVdDocument, CL_obmenoPoint clPointEntry, eOBMENO_XDataID ePunktTyp, string csApplicationName)
		{
			string csBlockFilePath = string.Empty;
			switch (ePunktTyp)
			{
				case eOBMENO_XDataID.ReferencePoint:
					csBlockFilePath = Path.Combine(this.RootPath, this.DefaultFixPointSymbol.PathRelative_Symbol);
					clPointEntry.Draw(clVdDocument, csBlockFilePath, csApplicationName, @"FixPoints");
					break;
				case eOBMENO_XDataID.StakeOutPoint:
					csBlockFilePath = Path.Combine(this.RootPath, this.DefaultStakeOutPointSymbol.PathRelative_Symbol);
					clPointEntry.Draw(clVdDocument, csBlockFilePath, csApplicationName, @"StakeOutPoints");
					break;
			}
		}

		/// <summary>
		/// Draws every point of one set, all with that set's single symbol block path; any other
		/// type draws nothing.
		/// </summary>
		public void Draw(vdDocument clVdDocument, eOBMENO_XDataID ePunktTyp, string csApplicationName)
		{
			switch (ePunktTyp)
			{
				case eOBMENO_XDataID.ReferencePoint:
					foreach (int key in this.m_FixPoints.PointEntries.Keys)
					{
						CL_obmenoPoint drawPoint = this.m_FixPoints.GetValue(key);
						string csBlockFilePath = Path.Combine(this.RootPath, this.DefaultFixPointSymbol.PathRelative_Symbol);
						drawPoint.Draw(clVdDocument, csBlockFilePath, csApplicationName, @"FixPoints");
					}					
					break;
				case eOBMENO_XDataID.StakeOutPoint:
					foreach (int key in this.m_StakeOutPoints.PointEntries.Keys)
					{
						CL_obmenoPoint drawPoint = this.m_StakeOutPoints.GetValue(key);
						string csBlockFilePath = Path.Combine(this.RootPath, this.DefaultStakeOutPointSymbol.PathRelative_Symbol);
						drawPoint.Draw(clVdDocument, csBlockFilePath, csApplicationName, @"StakeOutPoints");
					}
					break;
			}
		}
		#endregion //Methods
		/// <summary>
		/// Maps each separator enum to its character. Both detection loops walk these keys and let
		/// the last fitting one win, so the entry order affects the result.
		/// </summary>
		private static Dictionary<eSeparatorChar, char> separatorDict =
		 new Dictionary<eSeparatorChar, char>
		 {
			{ eSeparatorChar.Komma, ','},
			{ eSeparatorChar.Leerzeichen, ' '},
			{ eSeparatorChar.Semikolon, ';'},
			{ eSeparatorChar.Tabulator, '\t'}
		 };

		private static Dictionary<eDezimalChar, char> dezimalDict =
		 new Dictionary<eDezimalChar, char>
		 {
			{ eDezimalChar.Komma, ','},
			{ eDezimalChar.Punkt, '.'},
		 };

	}


	/// <summary>
	/// Fixes the column order for a symbol-table export through FieldIndex 1 to 5: code, block
	/// path, picture path, scale, layer.
	/// </summary>
	public class CL_CSV_PointSymbolTableOut
	{
		[CsvColumn(FieldIndex = 1)]
		public string Code { get; set; }
		[CsvColumn(FieldIndex = 2)]
		public string SymbolPath { get; set; }
		[CsvColumn(FieldIndex = 3)]
		public string PicPath { get; set; }
		[CsvColumn(FieldIndex = 4)]
		public double Skale { get; set; }
		[CsvColumn(FieldIndex = 5)]
		public string Layer { get; set; }
	}

	/// <summary>
	/// A point symbol: a code, block and picture paths relative to a root, a scale and a layer
	/// name.
	/// </summary>
	public class CL_obmenoPointSymbol
	{
		#region Fields
		/// <summary>
		/// Owning collection whose RootPath resolves the full paths; it must be set before
		/// FullFilename or FullFileName_Pic is read.
		/// </summary>
		internal CL_obmenoPointSymbolCollection MyCollection;
        #endregion //Fields

        #region Properties
        public string Code { get; set; }
		public string PathRelative_Symbol { get; set; }
		public string PathRelative_Pic { get; set; }
		public double Scale { get; set; }
		public string Layername { get; set; }
        #endregion //Properties


        #region Constructors
        /// <summary>
        /// Empty strings, scale 1 and no owning collection.
        /// </summary>
        public CL_obmenoPointSymbol()
		{
			this.Code = string.Empty;
			this.PathRelative_Symbol = string.Empty;
			this.PathRelative_Pic = string.Empty;
			this.Scale = 1;
			this.Layername = string.Empty;
			this.MyCollection = null;
		}
		/// <summary>
		/// This overload leaves the picture path empty.
		/// </summary>
		public CL_obmenoPointSymbol(string csCode, string csPathRelative_Symbol, double dScale, string csLayername, CL_obmenoPointSymbolCollection _MyCollection)
		{
			this.Code = csCode;
			this.PathRelative_Symbol = csPathRelative_Symbol;
			this.PathRelative_Pic = string.Empty;
			this.Scale = dScale;
			this.Layername = csLayername;
            this.MyCollection = _MyCollection;
        }
		public CL_obmenoPointSymbol(string csCode, string csPathRelative_Symbol, double dScale, string csLayername, CL_obmenoPointSymbolCollection _MyCollection, string csPathRelativ_Pic)
        {
            this.Code = csCode;
            this.PathRelative_Symbol = csPathRelative_Symbol;
            this.PathRelative_Pic = csPathRelativ_Pic;
            this.Scale = dScale;
            this.Layername = csLayername;
            this.MyCollection = _MyCollection;
        }
        #endregion //Constructors

        /// <summary>
        /// Shallow copy: the clone shares MyCollection with the source, so both resolve paths
        /// against the same root.
        /// </summary>
        public CL_obmenoPointSymbol Clone()
		{
			return new CL_obmenoPointSymbol
			{
				Code = this.Code,
				PathRelative_Symbol = this.PathRelative_Symbol,
				PathRelative_Pic = this.PathRelative_Pic,
				Scale = this.Scale,
				Layername = this.Layername,
				MyCollection = this.MyCollection
			};
		}

		/// <summary>
		/// Example: root C:\Data and relative SystemDrawings\PS_Festpunkt.vdcl give
		/// C:\Data\SystemDrawings\PS_Festpunkt.vdcl.
		/// </summary>
		public string FullFilename
		{
			get
			{
				return Path.Combine(this.MyCollection.RootPath, this.PathRelative_Symbol);
			}
		}

		/// <summary>
		/// Same joining as FullFilename, but for the picture path, which is empty unless the
		/// six-argument constructor or a setter filled it.
		/// </summary>
		public string FullFileName_Pic
		{
			get
			{
				return Path.Combine(this.MyCollection.RootPath, this.PathRelative_Pic);
			}
		}
	}
}
