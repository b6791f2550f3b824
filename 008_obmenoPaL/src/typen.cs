/*
 * Keeps a table of code strings keyed by the code itself. It is read from a text file with one
 * code per line and written back as a semicolon-separated file through LINQtoCSV, with
 * CL_CSV_CodeTableOut as the one-column row type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

using VectorDraw.Geometry;
using VectorDraw.Serialize;
using VectorDraw.Actions;
using VectorDraw.Generics;
using VectorDraw.Entities;
using VectorDraw.Render;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdViews;


using aldenor.VDRAW;
using aldenor.GEO;
using aldenor.DGM;
using aldenor.DGM_VD;
using obmeno.Util;
using obmeno.PaL;
using LINQtoCSV;


namespace obmeno.PaL
{
	public class CL_CSV_CodeTableOut
	{

		#region Constructors
		#endregion Constructors

		/// <summary>
		/// With EnforceCsvColumnAttribute set on writing, only properties marked like this one are
		/// written, so each row holds just the code.
		/// </summary>
		[CsvColumn(FieldIndex = 1)]
		public String Code { get; set; }

	}


	public class CL_obmenoCode
	{
		public string Code { get; set; }

		/// <summary>
		/// Used only by Clone, which sets Code right after.
		/// </summary>
		private CL_obmenoCode()
		{
			this.Code = string.Empty;
		}

		public CL_obmenoCode(string csCode)
		{
			this.Code = csCode;
		}
		public CL_obmenoCode Clone()
		{
			return new CL_obmenoCode() { Code = this.Code, };
		}
	}


	public class CL_obmenoCodeCollection
	{
		private string m_FilePath = string.Empty;

		internal Dictionary<string, CL_obmenoCode> m_Items = new Dictionary<string, CL_obmenoCode>();

		public CL_obmenoCodeCollection()
		{ }


		#region Public Properties
		public Dictionary<string, CL_obmenoCode> DGMEntries { get { return m_Items; } }
		#endregion Public Properties

		/// <summary>
		/// Stores a clone under its code; a code already present makes Dictionary.Add throw.
		/// </summary>
		public void Add(CL_obmenoCode cl_code)
		{
			m_Items.Add(cl_code.Code, cl_code.Clone());
		}

		public void LoadCodeTableFromFile(String csCodeFile)
		{
			m_FilePath = csCodeFile;
			string csLine = string.Empty;
			string[] line_attributes = null;

			m_Items.Clear();

			using (StreamReader codeReader = new StreamReader(csCodeFile))
			{
				while ((csLine = codeReader.ReadLine()) != null)
				{
					// Lines starting with a slash are skipped, and so are lines holding a
					// semicolon, because only single-field lines are read. The field is trimmed of
					// spaces and then of double quotes, so "A1" becomes A1. An empty result is
					// ignored, and a repeated code throws and leaves the cleared table only partly
					// filled.
					if (csLine.StartsWith("/") == false)
					{
						line_attributes = csLine.Split(';');
						if (line_attributes.Length == 1)
						{
							string schluessel = line_attributes[0].Trim().Trim('"');
							string code = line_attributes[0].Trim().Trim('"');
							if (schluessel.Length > 0)
							{
								m_Items.Add(schluessel, new CL_obmenoCode(code));
							}
						}
					}
				}
				codeReader.Close();
			}
		}

		/// <summary>
		/// Saves to the path from the last load and returns false when nothing has been loaded.
		/// </summary>
		private bool SaveCodeTableToFile()
		{
			if (string.IsNullOrWhiteSpace(m_FilePath))
			{
				return false;
			}
			return SaveCodeTableToFile(m_FilePath);
		}

		public bool SaveCodeTableToFile(string FilePath)
		{
			if (string.IsNullOrWhiteSpace(FilePath))
			{
				return false;
			}

			string csDirectory = Path.GetDirectoryName(FilePath);
			if (!string.IsNullOrEmpty(csDirectory) && !Directory.Exists(csDirectory))
			{
				Directory.CreateDirectory(csDirectory);
			}

			List<CL_CSV_CodeTableOut> codeList = new List<CL_CSV_CodeTableOut>();

			CsvFileDescription outputFileDescription = new CsvFileDescription
			{
				SeparatorChar = ';',
				FirstLineHasColumnNames = false,
				EnforceCsvColumnAttribute = true,
				FileCultureInfo = new CultureInfo("en-US")
			};

			foreach (KeyValuePair<string, CL_obmenoCode> entry in m_Items)
			{
				codeList.Add(new CL_CSV_CodeTableOut() { Code = entry.Value.Code });
			}

			// Any write failure is logged and reported as false instead of being thrown.
			try
			{
				CsvContext cc = new CsvContext();
				cc.Write(codeList, FilePath, outputFileDescription);
			}
			catch
			{
				Logger.writeToLogFile("Codes to CSV Konvertierung fehlgeschlagen");
				return false;
			}
			return true;
		}

	}






}
