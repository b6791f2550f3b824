/*
 * Reads a point file of number, X and Y lines, interpolates a height for each point from the
 * terrain model held by CL_melbeVik, and writes number, X, Y and Z lines to an output file. The
 * input, output and model buttons set the two file paths and load the model. OK then converts the
 * whole file in one synchronous pass, updates the counters that the read-only properties expose,
 * and closes with DialogResult.OK. A point whose height cannot be interpolated gets the height set
 * in NUD_UndefHoehe.
 */
using System;
using System.Windows.Forms;
using System.IO;
//
using aldenor.GEO;
using aldenor.DGM.Properties;

namespace aldenor.DGM
{
		public partial class FRM_melbeVik_InterpolKoordFile : Form
		{
				// Werte die von diesem Dialog abgefragt werden können

				// melbeVik Objekt
				private CL_melbeVik m_clDgm;

				// Dgm wurde geladen
				private bool m_bDgmGeladen;

				/// <summary>
				/// Both paths stay empty until their file dialog returns OK, and BUT_Ok_Click
				/// returns without a message while either is empty.
				/// </summary>
				private string m_csInputFile = string.Empty;
				private string m_csOutputFile = string.Empty;

				/// <summary>
				/// m_CountLines counts every line read, including lines skipped for too few fields
				/// or unparsable coordinates, so it can exceed the sum of the two other counters.
				/// </summary>
				private int m_CountLines;
				private int m_CountNoIntPol;
				private int m_CountIntPol;

				public FRM_melbeVik_InterpolKoordFile(CL_melbeVik clDgm)
				{
						InitializeComponent();
						m_clDgm = clDgm;
						// Clears the designer placeholder text so nothing shows until a file is
						// chosen.
						LBL_Input.Text = string.Empty;
						LBL_Output.Text = string.Empty;
						LBL_DGM.Text = string.Empty;
						// The bar sits over the output label area and stays hidden until OK starts
						// processing.
						m_ProgressBar.Visible = false;
				}

				public Int32 CountLines
				{
						get { return m_CountLines; }
				}
				public Int32 CountNotInterpoliert
				{
						get { return m_CountNoIntPol; }
				}
				public Int32 CountInterpoliert
				{
						get { return m_CountIntPol; }
				}
				private void BUT_Ok_Click(object sender, EventArgs e)
				{
						string			strLine = string.Empty;
						string[]		strLineParts = null;
						char[]			cSep = { ' ', '\t', ';' };
						string			strPointNr = string.Empty;
						double			dX9999, dY9999;
						double			dZ9999 = (double)NUD_UndefHoehe.Value;
						Point3D			pkt = new Point3D();
						int				iDgmNr = -1;
						int				iDecimal = (int)NUD_Dezimal.Value;
						// With iDecimal 3 the Replace turns this into "{0,-15}  {1, 24:F3}  {2,
						// 24:F3}  {3, 24:F3}": the point number is left-aligned in 15 characters
						// and each coordinate right-aligned in 24 with three decimals.
						string			strFMT = "{0,-15}  {1, 24:F}  {2, 24:F}  {3, 24:F}";
						strFMT = strFMT.Replace(":F}", ":F" + iDecimal.ToString() + "}");

						if (m_csInputFile.Length == 0 || m_csOutputFile.Length == 0)
						{
								return;
						}

						// Eingabedatei OEFFNEN
						StreamReader sr = new StreamReader(m_csInputFile);
						if (sr == null)
						{
								return;
						}

						// Ausgabedatei OEFFNEN
						StreamWriter sw = new StreamWriter(m_csOutputFile, false);
						if (sw == null)
						{
								sr.Close();
								return;
						}

						// ProgressBar sichtbar machen
						m_ProgressBar.Visible = true;

						// Alle Buttons deaktivieren
						BUT_Input.Enabled = false;
						// The loop runs inside this click handler, and the buttons are not enabled
						// again because the dialog closes when it ends.
						BUT_Output.Enabled = false;
						BUT_DGM.Enabled = false;
						BUT_Ok.Enabled = false;
						BUT_Cancel.Enabled = false;
						BUT_Help.Enabled = false;

						// ProgessBar initialisieren
						m_ProgressBar.Minimum = 0;
						m_ProgressBar.Maximum = 100;
						m_ProgressBar.Value = 0;
						while (!(sr.EndOfStream))
						{
								// ZEILE aus Datei lesen
								strLine = sr.ReadLine();
								m_CountLines++;
								// ZEILE aufteilen
								strLineParts = strLine.Split(cSep, StringSplitOptions.RemoveEmptyEntries);
								if (strLineParts.Length < 3)
								{
										continue;
								}
								// Punktnummer extrahieren
								strPointNr = strLineParts[0].Trim();
								// Numbers are parsed with the application's I/O culture, and a
								// line with an unparsable X or Y is skipped without output.
								if ((Double.TryParse(strLineParts[1], System.Globalization.NumberStyles.Number, m_clDgm.Application.m_IO_CultureInfo, out dX9999)) &&
									(Double.TryParse(strLineParts[2], System.Globalization.NumberStyles.Number, m_clDgm.Application.m_IO_CultureInfo, out dY9999)))
								{
										// Coordinates are rounded before interpolation, so the
										// height is computed at the same position that is written;
										// Z is 0 until interpolation sets it.
										pkt.Set(Math.Round(dX9999, iDecimal), Math.Round(dY9999, iDecimal), 0);
										// iDgmNr starts at -1 and is passed by reference, so each
										// call receives the value left by the previous one.
										if (!(m_clDgm.InterpolPktHoehe(pkt, ref iDgmNr)))
										{
												// Wert für undefinierte Punkte
												pkt.Z = dZ9999;
												m_CountNoIntPol++;
										}
										else
										{
												m_CountIntPol++;
										}
										// RUNDEN
										pkt.Z = Math.Round(pkt.Z, iDecimal);
										// ZEILE aufbauen
										strLine = string.Format(m_clDgm.Application.m_IO_CultureInfo,
											strFMT, strPointNr, pkt.X, pkt.Y, pkt.Z);
										// ZEILE schreiben
										sw.WriteLine(strLine);
										// ProgessBar justieren
										m_ProgressBar.Value = (Int32)(((double)sr.BaseStream.Position / (double)sr.BaseStream.Length) * 100);
								}
						}
						// Eingabedatei SCHLIESSEN
						sr.Close();
						// Ausgabedatei SCHLIESSEN
						sw.Close();
						// ERFOLG
						this.DialogResult = DialogResult.OK;
						// DialogResult is set first so the caller's ShowDialog returns OK and can
						// then read the counters.
						this.Close();
				}

				private void BUT_Cancel_Click(object sender, EventArgs e)
				{
						this.DialogResult = DialogResult.Cancel;
						this.Close();
				}

				private void BUT_Help_Click(object sender, EventArgs e)
				{
						Help.ShowHelp(this, CL_melbeVik_App.HelpFile, HelpNavigator.Topic, melbeVikRes.HELP_IntpolKooFile);
				}

				private void BUT_Input_Click(object sender, EventArgs e)
				{
						OpenFileDialog inputDlg = new OpenFileDialog();

						// Inhalt initialisieren
						inputDlg.Title = melbeVikRes.IDS_DGM_30914;
						inputDlg.Multiselect = false;
						inputDlg.AddExtension = true;
						inputDlg.DefaultExt = melbeVikRes.IDS_EXT_31007;
						inputDlg.Filter = melbeVikRes.IDS_EXT_31012;
						inputDlg.InitialDirectory = m_clDgm.Application.DefaultDataPath;
						inputDlg.FileName = m_clDgm.FileName_Pkt;

						// DLG anzeigen
						if (inputDlg.ShowDialog() != DialogResult.OK)
						{
								return;
						}

						// Dateinamen anzeigen
						m_csInputFile = inputDlg.FileName;
						LBL_Input.Text = m_csInputFile;
				}

				private void BUT_Output_Click(object sender, EventArgs e)
				{
						SaveFileDialog SaveDialog = new SaveFileDialog();

						SaveDialog.Title = melbeVikRes.IDS_DGM_30955;
						// Allows naming a new file; the StreamWriter opened with append false
						// overwrites an existing one.
						SaveDialog.CheckFileExists = false;
						SaveDialog.AddExtension = true;
						SaveDialog.DefaultExt = melbeVikRes.IDS_EXT_31007;
						SaveDialog.Filter = melbeVikRes.IDS_EXT_31012;
						SaveDialog.InitialDirectory = m_clDgm.Application.DefaultDataPath;
						SaveDialog.FileName = m_clDgm.FileName_Pkt;

						if (SaveDialog.ShowDialog() != DialogResult.OK)
						{
								return;
						}

						m_csOutputFile = SaveDialog.FileName;
						LBL_Output.Text = m_csOutputFile;
				}

				private void BUT_DGM_Click(object sender, EventArgs e)
				{
						// Besonderheiten von melbeVik Objekt abfragen
						if (m_clDgm.QueryDateinameForInput(melbeVikRes.IDS_DGM_30900, m_clDgm.Application.DefaultDataPath))
						{
								if (m_clDgm.LoadKomplett(false))
								{
										// DGM wurde geladen
										m_bDgmGeladen = true;
										// Dateinamen anzeigen
										LBL_DGM.Text = m_clDgm.FileName_Dg1;
										// Sets the fallback height to the middle of the model's
										// height range, e.g. Z_min 100 and Z_max 140 give 120; the
										// value must stay within the control's range of ±100000 or
										// the assignment throws.
										NUD_UndefHoehe.Value = (Decimal)((m_clDgm.Z_min + m_clDgm.Z_max)  * 0.5);
								}
								else
								{
										m_bDgmGeladen = false;
								}
						}
				}
		}
}
