using aldenor.GEO;
using System.Windows.Forms;
using System;
using System.IO;
using aldenor.DGM.Properties;

namespace aldenor.DGM
{
    public partial class CL_melbeVik
    {
        /// <summary>
/// Asks the current user for the parameters for the surface's Koo filename.
/// </summary>
/// <param name="csDlgTitle">Title of the savedialog</param>
/// <param name="csStdFilePath">Directory where in the savedialog will open</param>
/// <returns>true if everything went fine, false if the user pressed cancel in the savedialog</returns>
        public bool QueryKooDateinameForOutput( string csDlgTitle, string csStdFilePath )
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Title				= csDlgTitle;
            saveFileDialog.CheckFileExists		= false;
            saveFileDialog.AddExtension 		= true;
            saveFileDialog.DefaultExt			= melbeVikRes.IDS_EXT_31007;
            saveFileDialog.Filter				= melbeVikRes.IDS_EXT_31012;
            saveFileDialog.InitialDirectory		= csStdFilePath;
            saveFileDialog.FileName 			= m_csPktPathName;

            if ( saveFileDialog.ShowDialog() != DialogResult.OK )
                return( false );
            
            // The chosen name replaces the stored point file path only when the dialog was
            // confirmed.
            m_csPktPathName = saveFileDialog.FileName;

            return( true );
        }
/// <summary>
/// Sets the flags for the existing *.rnd, *.brk and *.ucs files.
/// </summary>
/// <remarks>
/// Used to determine which of these files exists for the current loaded surfacemodel. If
/// the m_bNurImWCS flag is set, the surrounding datum coordinate system will not be readed.
/// </remarks>
        public void ExistRndBrkFiles()
        {
            // ExistRndBrkFiles sets the breakline and boundary flags even when the coordinate
            // system is skipped.
            string csUCS_Dateiname = "";

            m_bMit_Bruchkanten = System.IO.File.Exists( FileName_Brk );

            m_bMit_Aussenrand = System.IO.File.Exists( FileName_Rnd );

            // With m_bNurImWCS set, the model is treated as not triangulated in a coordinate
            // system, even if a .ucs file exists.
            if ( m_bNurImWCS )
            {	// <-- Illegal Verwendung von UCS  ==>> dann kein Bezugssystem lesen
                m_bImBksTrianguliert = false;
                return;
            }

            // The .ucs file is looked up next to the point file under the same base name.
            csUCS_Dateiname = Path.ChangeExtension( m_csPktPathName, Properties.melbeVikRes.FileExt_ucs );

            m_bImBksTrianguliert = File.Exists( csUCS_Dateiname );
        }

        /// <summary>
        /// Removes the file with the given name and the selected file extension
        /// </summary>
        /// <param name="csFilename">Name of the file to remove</param>
        /// <param name="nWhichFiles">actually it's a bitmask and you can combine the followign values:
        /// 1=remove the *.koo file,
        /// 2=remove the *.koob file,
        /// 4=remove the *.brk file,
        /// 8=remove the *.brkb file,
        /// 16=remove the *.rnd file,
        /// 32=remove the *.rndb file,
        /// 1024=remove the *.ucs file,
        /// 64=remove the *.dg0 file,
        /// 128=remove the *.dg1 file,
        /// 256=remove the *.dg2 file,
        /// 512=remove the *.dg3 file
        ///</param>
        public void RemoveFiles( string csFilename, int nWhichFiles )
        {
            string csFilenameToDelete;

            // Each bit is tested on its own, so any combination removes several files in one call.
            // Files that do not exist are ignored.
            if ( ( nWhichFiles & 1 ) == 1 )
            {
                csFilenameToDelete = Path.ChangeExtension( csFilename, Properties.melbeVikRes.FileExt_koo );
                
                if ( File.Exists( csFilenameToDelete ) )
                    File.Delete( csFilenameToDelete );
            }

            if ( ( nWhichFiles & 2 ) == 2 )
            {
                csFilenameToDelete = Path.ChangeExtension( csFilename, Properties.melbeVikRes.FileExt_koob );

                if ( File.Exists( csFilenameToDelete ) )
                    File.Delete( csFilenameToDelete );
            }

            if ( ( nWhichFiles & 4 ) == 4 )
            {
                csFilenameToDelete = Path.ChangeExtension( csFilename, Properties.melbeVikRes.FileExt_brk );

                if ( File.Exists( csFilenameToDelete ) )
                    File.Delete( csFilenameToDelete );
            }

            if ( ( nWhichFiles & 8 ) == 8 )
            {
                csFilenameToDelete = Path.ChangeExtension( csFilename, Properties.melbeVikRes.FileExt_brkb );

                if ( File.Exists( csFilenameToDelete ) )
                    File.Delete( csFilenameToDelete );
            }

            if ( ( nWhichFiles & 16 ) == 16 )
            {
                csFilenameToDelete = Path.ChangeExtension( csFilename, Properties.melbeVikRes.FileExt_rnd );

                if ( File.Exists( csFilenameToDelete ) )
                    File.Delete( csFilenameToDelete );
            }

            if ( ( nWhichFiles & 32 ) == 32 )
            {
                csFilenameToDelete = Path.ChangeExtension( csFilename, Properties.melbeVikRes.FileExt_rndb );

                if ( File.Exists( csFilenameToDelete ) )
                    File.Delete( csFilenameToDelete );
            }

            // Value 1024 (the .ucs file) is tested before the .dg* bits; the order does not matter
            // because the bits are independent.
            if ( ( nWhichFiles & 1024 ) == 1024 )
            {
                csFilenameToDelete = Path.ChangeExtension( csFilename, Properties.melbeVikRes.FileExt_ucs );

                if ( File.Exists( csFilenameToDelete ) )
                    File.Delete( csFilenameToDelete );
            }

            if ( ( nWhichFiles & 64 ) == 64 )
            {
                csFilenameToDelete = Path.ChangeExtension( csFilename, Properties.melbeVikRes.FileExt_dg0 );

                if ( File.Exists( csFilenameToDelete ) )
                    File.Delete( csFilenameToDelete );
            }

            if ( ( nWhichFiles & 128 ) == 128 )
            {
                csFilenameToDelete = Path.ChangeExtension( csFilename, Properties.melbeVikRes.FileExt_dg1 );

                if ( File.Exists( csFilenameToDelete ) )
                    File.Delete( csFilenameToDelete );
            }

            if ( ( nWhichFiles & 256 ) == 256 )
            {
                csFilenameToDelete = Path.ChangeExtension( csFilename, Properties.melbeVikRes.FileExt_dg2 );

                if ( File.Exists( csFilenameToDelete ) )
                    File.Delete( csFilenameToDelete );
            }

            if ( ( nWhichFiles & 512 ) == 512 )
            {
                csFilenameToDelete = Path.ChangeExtension( csFilename, Properties.melbeVikRes.FileExt_dg3 );

                if ( File.Exists( csFilenameToDelete ) )
                    File.Delete( csFilenameToDelete );
            }
        }

        /// <summary>
        /// Loads the unmodified data, that is from the already created KOO-, RND- and BRK-files.
        /// </summary>
        /// <returns>returns false if any error did occure, otherwise true</returns>
        internal bool LoadDataUnModified()// <-- Zum Einlesen der *.koo-,*.rnd- und *.brk-Dateien ...
        {
            // The coordinate system is loaded before the points, and only when a .ucs file was
            // found by ExistRndBrkFiles.
            if ( m_bImBksTrianguliert )
                if ( !MatBksLesen() )
                    return false;

            if ( !PunkteLesen() )
                return false;

            // Schreibe eingelesene Punkten in die error-Datei
            if ( m_ErrorDatei != null )
            {
                m_ErrorDatei.WriteLine( melbeVikRes.IDS_DGMLIB_34001, m_clPunkte.Count ); // <-- Anzahl eingelesener Punkte
                m_ErrorDatei.WriteLine();
            }

            // The point file counts as modified when points with the same identity were found;
            // only redundant points were removed at this stage.
            m_bKOO_modified = ( m_clPunkte.m_lAnzPktIdent > 0 );	// Redundanten Pkt NUR entfernt
            if ( m_bKOO_modified && ErrorDateiOpen )
                ErrInfo_IdentPunkte();	// Info f. ErrorDatei

            // The point-number sort is needed only for resolving polygon vertices, and it is
            // purged again on every exit path, including failures.
            if ( m_bMit_Bruchkanten || m_bMit_Aussenrand )
            {
                if ( !m_clPunkte.SortPktNr() )
                {
                    m_clPunkte.PurgeSortPktNr();

                    if ( m_ErrorDatei != null )
                        m_ErrorDatei.WriteLine( melbeVikRes.IDS_DGMLIB_34165 );

                    return false;
                }

                // Boundaries are read before breaklines so that the breakline count in
                // LeseBruchkanten covers only new polygons.
                if ( m_bMit_Aussenrand )
                    if ( !LeseRandPolygone( false ) )
                    {	// <-- Ohne Prfung !!!
                        m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen 
                        return false;
                    }

                if ( m_bMit_Bruchkanten )
                    if ( !LeseBruchkanten( false ) )
                    {	// <-- Ohne Prfung !!!
                        m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen
                        return false;
                    }

                m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen
            }
            return true;
        }

        /// <summary>
        /// Loads the *.koo, *.rnd and *.brk files.
        /// </summary>
        /// <returns>false if any error did occure, otherwise true</returns>
        public bool LoadData()
        {
            if ( m_bImBksTrianguliert )
                if ( !MatBksLesen() )
                    return false;

            if ( !PunkteLesen() )
                return false;

            // Schreibe eingelesene Punkten in die error-Datei
            if ( m_ErrorDatei != null )
                m_ErrorDatei.WriteLine( melbeVikRes.IDS_DGMLIB_34001, m_clPunkte.Count ); // <-- Anzahl eingelesener Punkte

            // The identical-point check uses the application's snap radius; if it fails, loading
            // stops before any polygon is read.
            if ( !m_clPunkte.CheckIdentPkt( m_clApp.m_dPktFangRadius ) )
                return false;

            m_bKOO_modified = ( m_clPunkte.m_lAnzPktIdent > 0 );	// Redundanten Pkt NUR entfernt
            if ( m_bKOO_modified && ErrorDateiOpen )
                ErrInfo_IdentPunkte();	// Info f. ErrorDatei

            if ( m_bMit_Bruchkanten || m_bMit_Aussenrand )
            {
                if ( !m_clPunkte.SortPktNr() )
                {
                    m_clPunkte.PurgeSortPktNr();

                    if ( m_ErrorDatei != null )
                        m_ErrorDatei.WriteLine( melbeVikRes.IDS_DGMLIB_34165 );
                    
                    return false;
                }

                if ( m_bMit_Aussenrand )
                    if ( !LeseRandPolygone( true ) )
                    {	// <-- Mit Prfung!!!
                        m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen
                        return false;
                    }

               if ( m_bMit_Bruchkanten )
                   if ( !LeseBruchkanten( true ) )
                    {	// <-- Mit Prfung !!!
                        m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen
                        return false;
                    }

                m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen
            }

            // Removing duplicates comes after the polygons are read, so polygon vertices were
            // resolved against the full point list. The modified flag is only ever raised here,
            // never cleared.
            m_bKOO_modified |= m_clPunkte.DelDoppeltePunkte();	// <-- Aus DGM*.koo-Datei entfernt ?

            return true;
        }

        /// <summary>
        /// Loads and prepares the data, that is it loads the *.koo,*.rnd and *.brk files and then 
        /// tries to create the model on which every further work will be done.
        /// </summary>
        /// <returns>false if any error did occure, otherwise true</returns>
        public bool LoadAndPrepareData()
        {
            if ( !LoadData() )
                return false;

            if ( !PrepareData() )
                return false;

            return true;
        }
        
        /// <summary>
        /// Loads the known data in preparation for the matrization.
        /// </summary>
        /// <remarks>
        /// The data has already been checked in detail, that is no plausibility checks will be done.
        /// </remarks>
        /// <returns>false if any error occured, otherwise true</returns>
        public bool LoadDataRaster() // <-- Zum Einlesen der bekannten Daten zur Rasterinterpolation ... Ohne  PlausbilitlaetsPrfung
        {
            if ( m_bImBksTrianguliert )
                if ( !MatBksLesen() )
                    return false;

            if ( !PunkteLesen() )
                return false;

            // Schreibe eingelesene Punkten in die error-Datei
            if ( m_ErrorDatei != null )
                m_ErrorDatei.WriteLine( melbeVikRes.IDS_DGMLIB_34001, m_clPunkte.Count ); // <-- Anzahl eingelesener Punkte
            
            if ( m_bMit_Bruchkanten || m_bMit_Aussenrand )
            {
                if ( !m_clPunkte.SortPktNr() )
                {
                    m_clPunkte.PurgeSortPktNr();

                    if ( m_ErrorDatei != null )
                        m_ErrorDatei.WriteLine( melbeVikRes.IDS_DGMLIB_34165 );

                    return false;
                }

                if ( m_bMit_Aussenrand )
                    if ( !LeseRandPolygone( true ) )
                    {	// <-- Mit Prfung!!!
                        m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen
                        return false;
                    }

                if ( m_bMit_Bruchkanten )
                    if ( !LeseBruchkanten( true ) )
                    {	// <-- Mit Prfung !!!
                        m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen
                        return false;
                    }

                m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen
            }

            return true;
        }

        /// <summary>
        /// Loads the data into the internal point storage and builds a raster index of the points.
        /// </summary>
        /// <param name="clPktUl">Upper left point of the raster area</param>
        /// <param name="clPktOr">Bottom right poin of the raster area</param>
        /// <param name="dStepR">Stepsize in R-direction</param>
        /// <param name="dStepH">Stepsize in H-direction</param>
        /// <param name="iAnzZeilen">Output: Number of rows which will be created</param>
        /// <param name="jAnzSpalten">Output: Number of columns which will be created</param>
        /// <returns>null if any error occured, otherwise an array containing the raster data</returns>
        public int [,] LoadDataRaster( Point3D  clPktUl, Point3D clPktOr, double dStepR, double dStepH, out int iAnzZeilen, out int jAnzSpalten )
        {	// <-- Lesen der DGM*.koo -Dateien bezueglich Rasterinterpolation        
            string				csZeile = "";
            string[]			aPunktKoord;    // Array fuer die Aufsplittung einer Linie
            char[]				adelim = { ' ', '\t', ';' };
            int					i, k;

            iAnzZeilen = 0;
            jAnzSpalten = 0;

            if ( m_bImBksTrianguliert )
                if ( !MatBksLesen() )
                    return null;

            m_BasePoint.X = clPktUl.X;
            m_BasePoint.Y = clPktUl.Y;

            // Both edges of the raster area count, so a range of 10 with a step of 2.5 gives (10 /
            // 2.5) + 1 = 5 columns; rows are derived from the Y range in the same way.
            jAnzSpalten = ( int ) ( ( clPktOr.X - clPktUl.X ) / dStepR ) + 1;
            iAnzZeilen = ( int ) ( ( clPktOr.Y - clPktUl.Y ) / dStepH ) + 1;

            int [,] iaPktIndex = new int [ iAnzZeilen, jAnzSpalten ];
            if ( iaPktIndex == null )
                return null;

            // The point list is emptied first, so list positions in the index start at 0 and match
            // the IDs minus one.
            m_clPunkte.Clear();

            m_csBaseName = Path.GetFileNameWithoutExtension( m_csPktPathName );

            System.IO.StreamReader clReader = new System.IO.StreamReader( m_csPktPathName );
            if ( clReader == null )
                return null;

            // -1 marks a cell that holds no point; every cell not hit by a point keeps this value.
            for ( i = 0; i < iAnzZeilen; i++ )
                for ( k = 0; k < jAnzSpalten; k++ )
                    iaPktIndex[ i, k ] = -1;

            int nPktID = 0;		// ID-Zaehler

            while ( clReader.Peek() > -1 )
            {
                CL_melbeVik_Punkt clPunkt = new CL_melbeVik_Punkt();

                try
                {
                    csZeile = clReader.ReadLine();
                
                    // Each split with a limit of 2 peels off one leading field and keeps the rest
                    // of the line for the next step. Only this first split drops empty entries, so
                    // leading delimiters before the point number are skipped.
                    aPunktKoord = csZeile.Split( adelim, 2, StringSplitOptions.RemoveEmptyEntries );
                    clPunkt.m_csPunktNr = aPunktKoord[ 0 ].Trim();

                    csZeile = aPunktKoord[ 1 ].Trim();
                    aPunktKoord = csZeile.Split( adelim, 2 );
                    clPunkt.m_dKoord.X = double.Parse( aPunktKoord[ 0 ], m_clApp.m_IO_CultureInfo );

                    csZeile = aPunktKoord[ 1 ].Trim();
                    aPunktKoord = csZeile.Split( adelim, 2 );
                    clPunkt.m_dKoord.Y = double.Parse( aPunktKoord[ 0 ], m_clApp.m_IO_CultureInfo );

                    csZeile = aPunktKoord[ 1 ].Trim();
                    aPunktKoord = csZeile.Split( adelim, 2 );
                    clPunkt.m_dKoord.Z = Double.Parse( aPunktKoord[ 0 ], m_clApp.m_IO_CultureInfo );

                    // The attribute column is read only when attributes are enabled; otherwise
                    // anything after Z is ignored.
                    if (m_bMit_Attributen)
                    {
                        csZeile = aPunktKoord[ 1 ].Trim();
                        aPunktKoord = csZeile.Split( adelim, 2 );
                        clPunkt.m_dAttribut = Convert.ToDouble( aPunktKoord[ 0 ], m_clApp.m_IO_CultureInfo );
                    }

                    clPunkt.m_bBeruecksichtigen = true;
                    clPunkt.m_lID	= ++nPktID;

                    m_clPunkte.Add( clPunkt );
                }
                catch
                {	// <-- Vermutlich falsche Datei !!!
                    ErrorMessage( 34047, melbeVikRes.IDS_DGMLIB_34047, DGM_ErrorLevel.DGM_WARNING, csZeile );
                    clReader.Close();
                    return null;
                }

                // The cast truncates toward zero, so the point falls into the cell whose lower
                // edge lies at or below it: X = 104.9 with clPktUl.X = 100 and dStepR = 2.5 gives
                // 4.9 / 2.5 = 1.96, which is column 1.
                int iR = ( int ) ( ( clPunkt.m_dKoord.X - clPktUl.X ) / dStepR );
                int ih = ( int ) ( ( clPunkt.m_dKoord.Y - clPktUl.Y ) / dStepH );

                // Each cell keeps the list position of the last point read into it, so a later
                // point in the same cell overwrites the earlier one. The position is Count - 1
                // because the point has just been added.
                if ( ih >= 0 && ih < iAnzZeilen && iR >= 0 && iR < jAnzSpalten )
                    iaPktIndex[ ih, iR ] = m_clPunkte.Count - 1;

                // ggf .Randkoordinaten fortschreiben
                if ( m_clPunkte.Count == 1 )
                {
                    R_min = clPunkt.m_dKoord.X;	// <-- Init Randkoordinaten 
                    R_max = clPunkt.m_dKoord.X;
                    H_min = clPunkt.m_dKoord.Y;
                    H_max = clPunkt.m_dKoord.Y;
                    Z_min = clPunkt.m_dKoord.Z;
                    Z_max = clPunkt.m_dKoord.Z;
                }
                else
                {
                    R_min = Math.Min( R_min, clPunkt.m_dKoord.X );
                    R_max = Math.Max( R_max, clPunkt.m_dKoord.X );
                    H_min = Math.Min( H_min, clPunkt.m_dKoord.Y );
                    H_max = Math.Max( H_max, clPunkt.m_dKoord.Y );
                    Z_min = Math.Min( Z_min, clPunkt.m_dKoord.Z );
                    Z_max = Math.Max( Z_max, clPunkt.m_dKoord.Z );
                }
            }

            clReader.Close();

            // Schreibe eingelesene Punkten in die error-Datei
            if ( m_ErrorDatei != null )
                m_ErrorDatei.WriteLine( melbeVikRes.IDS_DGMLIB_34001, m_clPunkte.Count );	// <-- Anzahl eingelesener Punkte

            if ( m_bMit_Bruchkanten || m_bMit_Aussenrand )
            {
                if ( !m_clPunkte.SortPktNr() )
                {
                    m_clPunkte.PurgeSortPktNr();

                    if ( m_ErrorDatei != null )
                        m_ErrorDatei.WriteLine( melbeVikRes.IDS_DGMLIB_34165 );
                    
                    return null;
                }

                if ( m_bMit_Aussenrand )
                    if ( !LeseRandPolygone( true ) )
                    {	// <-- Mit Prfung!!!
                        m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen
                        return null;
                    }

                if ( m_bMit_Bruchkanten )
                    if ( !LeseBruchkanten( true ) )
                    {	// <-- Mit Prfung !!!
                        m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen
                        return null;
                    }

                m_clPunkte.PurgeSortPktNr();	// <-- Hilfssortierung wieder lschen

            }
            return iaPktIndex;
        }

        /// <summary>
        /// Loads the user internal datum coordinate system.
        /// </summary>
        /// <returns>false if any error occures, otherwise  true</returns>
        private bool MatBksLesen()
        {
            string	csUCS_Dateiname = Path.ChangeExtension( m_csPktPathName, Properties.melbeVikRes.FileExt_ucs );

            if ( !m_clBks.Load( csUCS_Dateiname ) )
            {
                ErrorMessage( 34036, melbeVikRes.IDS_DGMLIB_34036, DGM_ErrorLevel.DGM_FATAL_ERROR, csUCS_Dateiname );
                return( false );
            }

            return( true );
        }

        /// <summary>
        /// This method loads the existing point records (that is the content of the pkt-file).
        /// </summary>
        /// <returns>false if any error occures, otherwise  true</returns>
        public bool PunkteLesen()
        {
            // Comma is a delimiter here, unlike the raster reader, so coordinates in this file
            // must not use a comma as the decimal separator.
            char[] adelim = { ' ', '\t', ';', ',' };
            int e = 0;

            m_csBaseName = Path.GetFileNameWithoutExtension( m_csPktPathName );

            System.IO.StreamReader clReader = new System.IO.StreamReader( m_csPktPathName );
            if ( clReader == null )
                return false;

            // Points are appended to m_clPunkte without clearing it first.
            while ( clReader.Peek() > -1 )
            {
                CL_melbeVik_Punkt clPunkt = new CL_melbeVik_Punkt();

                string[] aPunktKoord = clReader.ReadLine().Split( adelim, 2, StringSplitOptions.RemoveEmptyEntries );
                clPunkt.m_csPunktNr = aPunktKoord[ 0 ].Trim();

                aPunktKoord = aPunktKoord[ 1 ].Trim().Split( adelim, 2 );
                clPunkt.m_dKoord.X = double.Parse( aPunktKoord[ 0 ], m_clApp.m_IO_CultureInfo );

                aPunktKoord = aPunktKoord[ 1 ].Trim().Split( adelim, 2 );
                clPunkt.m_dKoord.Y = double.Parse( aPunktKoord[ 0 ], m_clApp.m_IO_CultureInfo );

                aPunktKoord = aPunktKoord[ 1 ].Trim().Split( adelim, 2 );
                clPunkt.m_dKoord.Z = Double.Parse( aPunktKoord[ 0 ], m_clApp.m_IO_CultureInfo );

                if (m_bMit_Attributen)
                {
                    aPunktKoord = aPunktKoord[ 1 ].Trim().Split( adelim, 2 );
                    clPunkt.m_dAttribut = Convert.ToDouble( aPunktKoord[ 0 ], m_clApp.m_IO_CultureInfo );
                }

                clPunkt.m_bBeruecksichtigen = true;
                // IDs are 1-based and follow file order.
                clPunkt.m_lID = ++e;

                m_clPunkte.Add( clPunkt );

                // ggf .Randkoordinaten fortschreiben
                if ( m_clPunkte.Count == 1 )
                {
                    R_min = clPunkt.m_dKoord.X;	// <-- Init Randkoordinaten 
                    R_max = clPunkt.m_dKoord.X;
                    H_min = clPunkt.m_dKoord.Y;
                    H_max = clPunkt.m_dKoord.Y;
                    Z_min = clPunkt.m_dKoord.Z;
                    Z_max = clPunkt.m_dKoord.Z;
                }
                else
                {
                    R_min = Math.Min( R_min, clPunkt.m_dKoord.X );
                    R_max = Math.Max( R_max, clPunkt.m_dKoord.X );
                    H_min = Math.Min( H_min, clPunkt.m_dKoord.Y );
                    H_max = Math.Max( H_max, clPunkt.m_dKoord.Y );
                    Z_min = Math.Min( Z_min, clPunkt.m_dKoord.Z );
                    Z_max = Math.Max( Z_max, clPunkt.m_dKoord.Z );
                }
            }

            clReader.Close();

            // The base point is the lower-left corner of the extents and is set only after every
            // point has been read, before the loop below converts each point.
            m_BasePoint.X = R_min;
            m_BasePoint.Y = H_min;

            for ( int i = 0; i < m_clPunkte.Count; i++ )
                TransPktToUcs( i );

            return true;
        }

        /// <summary>
        /// Reads a polygon from the readerstream.
        /// </summary>
        /// <param name="clReader">The StreamReader object containing the filestream</param>
        /// <param name="ePolyTyp">the type of the polygon</param>
        /// <param name="bClose">true if the polygon has to be closed explicitly, otherwise false</param>
        /// <param name="nErr">OUtput: error code. 0 means no error, -1 the polygon is empty, 1 something went wrong</param>
        /// <returns>null if any error occured, otherwise a <see cref="aldenor.DGM.CL_melbeVik_POLYGON"/> object</returns>
        internal CL_melbeVik_POLYGON LesePolygon( System.IO.StreamReader clReader, E_melbeVik_Poly ePolyTyp, bool bClose, out int nErr )
        {
            // nErr starts at 1 so that every early return reports a real error rather than an
            // empty polygon.
            CL_melbeVik_POLYGON clPolygon = new CL_melbeVik_POLYGON();
            nErr = 1;

            if ( clPolygon == null )
            {
                ErrorMessage( 34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null );
                return null;
            }
            clPolygon.m_eTyp = ePolyTyp;

            string csZeile;

            int nIndex;
            int nFirstIndex = -1;
            int nLastIndex = -1;
            bool bNeuerPkt;

            while ( clReader.Peek() > -1 )
            {
                csZeile = clReader.ReadLine().Trim();
                if ( csZeile.Length == 0 )
                    continue;

                // ==>> folgendes Polygon ist hier begonnen
                if ( csZeile[ 0 ] == '*' )
                {
                    if ( clPolygon.Count != 0 )
                        break;
                }
                else
                {	// ==>> folgender Punkte gehoert zu aktuellen Polygon

                    // The lookup works on the sorted point-number order, so SortPktNr must be
                    // current before any polygon is read.
                    nIndex = m_clPunkte.IndexNrSorted( csZeile, out bNeuerPkt );
                    if ( nIndex < 0 )
                    {	// ==>> Identnummer in DGM*.koo unbekannt
                        if ( ePolyTyp == E_melbeVik_Poly.BRUCHKANTE )
                            ErrorMessage( 34055, melbeVikRes.IDS_DGMLIB_34055, DGM_ErrorLevel.DGM_FATAL_ERROR, csZeile );
                        else
                            ErrorMessage( 34056, melbeVikRes.IDS_DGMLIB_34056, DGM_ErrorLevel.DGM_FATAL_ERROR, csZeile );

                        return null;
                    }
                    // bNeuerPkt marks the boundary or breakline data as modified, so
                    // UpdateKooBrkRnd rewrites the matching file.
                    if ( bNeuerPkt )
                    {
                        if ( ePolyTyp == E_melbeVik_Poly.BRUCHKANTE )
                            m_bBRK_modified = true;
                        else
                            m_bRND_modified = true;
                    }

                    // Repeated consecutive point numbers are collapsed into one vertex; a repeat
                    // that is not consecutive is kept.
                    if ( nLastIndex != nIndex )
                    {	// ==>> Punkt der letzten Zeile nicht identisch !!!

                        clPolygon.Add( nIndex );

                        if ( nFirstIndex == -1 )
                            nFirstIndex = nIndex;
                        nLastIndex = nIndex;
                    }
                }
            }

            // #######  => Prfe Polygon-Geschlossen
            if ( nLastIndex == nFirstIndex )
                clPolygon.m_bGeschlossen = true;

            if ( clPolygon.Count > 1 )
            {	// ####  Prfe Explizite Polygonschliessung erforderlich ??? (Randpolygon immer, Bruchkante bei Anforderung)
                // With bClose the first index is appended unless it is already last, so a closed
                // ring ends with the same index it starts with: points 3,5,7 become 3,5,7,3.
                if ( bClose )
                {
                    if ( clPolygon[ 0 ] != clPolygon[ clPolygon.Count - 1 ] )
                        clPolygon.Add( clPolygon[ 0 ] );
                    clPolygon.m_bGeschlossen = true;
                }

                clPolygon.Extremwerte( m_clPunkte );

                nErr = 0;
            }
            else
            {
                // Fewer than two vertices gives null with nErr = -1. Callers treat this as an
                // empty polygon and keep reading unless the stream is at its end.
                if ( clPolygon.Count == 1 )	// <-- Nur ein Punkt im Polygon weist auf einen Fehler hin 
                    ErrorMessage( 34063, melbeVikRes.IDS_DGMLIB_34063, DGM_ErrorLevel.DGM_WARNING, m_clPunkte[ clPolygon[ 0 ] ].m_csPunktNr );

                clPolygon = null;
                nErr = -1;
            }

            return clPolygon;
        }

        /// <summary>
        /// Reads the boundary polygon file (i.e. the *.rnd file).
        /// </summary>
        /// <param name="bMitTest">true if you want to include a plausibility test</param>
        /// <returns>false if any error did occure, otherwise true</returns>
        internal bool LeseRandPolygone( bool bMitTest )
        {	// <-- Randpolygondatei auslesen

            int nErrCode;

            System.IO.StreamReader clReader = new System.IO.StreamReader( FileName_Rnd );
            if ( clReader == null )
            {
                ErrorMessage( 34054, melbeVikRes.IDS_DGMLIB_34054, DGM_ErrorLevel.DGM_FATAL_ERROR, FileName_Rnd );
                return false;
            }

            // The point count at the last sort is remembered; the list is re-sorted before the
            // next polygon only when the count has changed, because IndexNrSorted needs the
            // current order.
            int nMaxPnt = m_clPunkte.Count;	// <-- Vermeidung unnoetiger SortPktNr direkt beim 1.oeffnen 

            // The first polygon in the file is always the outer boundary; every polygon after it
            // is read as an inner boundary.
            m_clRand = LesePolygon( clReader, E_melbeVik_Poly.AUSSENRAND, true, out nErrCode );

            if ( m_clRand != null )
            {
                // The outer boundary is turned counterclockwise against the point coordinates.
                m_clRand.GegenUhrzeigersinn( m_clPunkte );

                m_bMit_Aussenrand = true;
            }
            else
                m_bMit_Aussenrand = false;

            // Mindestens 1 Polygon im rnd aber noch keine CL_melbeVik_POLYGONE
            if ( clReader.Peek() > -1 && m_clBrks == null )
                m_clBrks = new CL_melbeVik_POLYGONE();	// <-- ggf. puffern

            while ( clReader.Peek() > -1 )
            {
                if ( nMaxPnt != m_clPunkte.Count )
                {
                    if ( !m_clPunkte.SortPktNr() )
                    {
                        if ( m_ErrorDatei != null )
                            m_ErrorDatei.WriteLine( melbeVikRes.IDS_DGMLIB_34165 );

                        return false;
                    }

                    nMaxPnt = m_clPunkte.Count;	// <-- Vermeidung unnoetiger SortPktNr
                }

                CL_melbeVik_POLYGON clPolygon = LesePolygon( clReader, E_melbeVik_Poly.INNENRAND, true, out nErrCode );

                if ( clPolygon == null )
                {
                    // letztes Polygon bzw. Einlesefehler ?
                    if ( clReader.Peek() < 0 )
                    {
                        clReader.Close();
                        break;
                    }
                    else if ( nErrCode != -1 )
                    {
                        clReader.Close();
                        return false;
                    }
                }
                else
                {
                    m_clBrks.Add( clPolygon );	// <-- CL_melbeVik_POLYGONE komplettieren

                    // With bMitTest, a polygon for which TestePolyKantenVSallRndBrk returns -1 is
                    // split; if the split fails, loading fails.
                    if ( bMitTest )
                        if ( TestePolyKantenVSallRndBrk( clPolygon ) == -1 )
                            if ( !PolygonAufspalten( clPolygon ) )
                            {
                                clReader.Close();
                                return false;
                            }
                }
            }

            clReader.Close();

            // This counts every polygon in the list, which at this point holds only inner
            // boundaries when the boundary file is read before the breaklines, as the load methods
            // do.
            m_bMit_Innenrand = ( m_clBrks != null && m_clBrks.Count > 0 );

            // A boundary file that yields no outer and no inner polygon is a fatal error.
            if ( !m_bMit_Aussenrand && !m_bMit_Innenrand )
            {
                ErrorMessage( 34061, melbeVikRes.IDS_DGMLIB_34061, DGM_ErrorLevel.DGM_FATAL_ERROR, null );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads all breaklines from the brk file belonging to the current surface.
        /// </summary>
        /// <param name="bMitTest">set this to true if you want to perform a plausibility check</param>
        /// <returns>false if any error did occure, otherwise true</returns>
        internal bool LeseBruchkanten( bool bMitTest )
        {	// <-- Bruchkantendatei auslesen

            if ( m_clBrks == null )
                m_clBrks = new CL_melbeVik_POLYGONE();

            System.IO.StreamReader clReader = new System.IO.StreamReader( FileName_Brk );
            if ( clReader == null )
            {
                ErrorMessage( 34053, melbeVikRes.IDS_DGMLIB_34053, DGM_ErrorLevel.DGM_FATAL_ERROR, FileName_Brk );
                return false;
            }

            int nMaxPnt = m_clPunkte.Count;	// <-- Vermeidung unnoetiger SortPktNr direkt beim 1.oeffnen 

            // The count before reading is kept because the list may already hold inner boundaries;
            // only polygons added here count as breaklines.
            int nAnzCLgtcDGM_POLYGONE = m_clBrks.Count;

            int nErrCode;

            while ( clReader.Peek() > -1 )
            {
                if ( nMaxPnt != m_clPunkte.Count )
                {
                    if ( !m_clPunkte.SortPktNr() )
                    {
                        if ( m_ErrorDatei != null )
                            m_ErrorDatei.WriteLine( melbeVikRes.IDS_DGMLIB_34165 );

                        return false;
                    }

                    nMaxPnt = m_clPunkte.Count;	// <-- Vermeidung unnoetiger SortPktNr
                }

                // Breaklines are not closed explicitly; they count as closed only when their first
                // and last points are the same.
                CL_melbeVik_POLYGON clPolygon = LesePolygon( clReader, E_melbeVik_Poly.BRUCHKANTE, false, out nErrCode );

                if ( clPolygon == null )
                {
                    // letztes Polygon bzw. Einlesefehler ?
                    if ( clReader.Peek() < 0 )
                    {
                        clReader.Close();
                        break;
                    }
                    else if ( nErrCode != -1 )
                    {
                        clReader.Close();
                        return false;
                    }
                }
                else
                {
                    m_clBrks.Add( clPolygon );	// <-- ...CL_melbeVik_POLYGONE komplettieren

                    if ( bMitTest )
                        if ( TestePolyKantenVSallRndBrk( clPolygon ) == -1 )
                            if ( !PolygonAufspalten( clPolygon ) )
                            {
                                clReader.Close();
                                return false;
                            }
                }
            }

            clReader.Close();
            m_bMit_Bruchkanten = ( m_clBrks.Count > nAnzCLgtcDGM_POLYGONE );

            // A breakline file that adds no polygon is a fatal error.
            if ( !m_bMit_Bruchkanten )
            {
                ErrorMessage( 34058, melbeVikRes.IDS_DGMLIB_34058, DGM_ErrorLevel.DGM_FATAL_ERROR, null );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a *.koo file, that is a point file containing point numbers, coordinates and the attribute if one exists.
        /// </summary>
        /// <param name="csKOO_Dateiname">the name of the file to create</param>
        /// <returns>true if the operation succeeded, otherwis false</returns>
        public bool CreateKooDatei(string csKOO_Dateiname)
        {	// <--  DGM-Daten-Points-Datei erstellen

            Point3D		tmpPT;
            string		csTmp;

            System.IO.StreamWriter pFile_DGMKoo = new System.IO.StreamWriter( csKOO_Dateiname );
            if ( pFile_DGMKoo == null )
                return false;

            for ( int i = 0; i < m_clPunkte.Count; i++ )
            {
                // Only points flagged for use are written, so removed duplicates do not appear in
                // any export.
                if ( m_clPunkte[ i ].m_bBeruecksichtigen )
                {
                    // Points are converted back to world coordinates before they are written.
                    tmpPT = KoordWcs( i );

                    // G18 keeps enough digits for coordinates to be read back without loss; the
                    // fields are right-aligned in 24 characters.
                    if (m_bMit_Attributen)
                        csTmp = string.Format( m_clApp.m_IO_CultureInfo, "{0,-15}  {1, 24:G18}  {2, 24:G18}  {3, 24:G18} {4, 24:G18}", m_clPunkte[ i ].m_csPunktNr, tmpPT.X, tmpPT.Y, tmpPT.Z, m_clPunkte[i].m_dAttribut );
                    else
                        csTmp = string.Format( m_clApp.m_IO_CultureInfo, "{0,-15}  {1, 24:G18}  {2, 24:G18}  {3, 24:G18}", m_clPunkte[ i ].m_csPunktNr, tmpPT.X, tmpPT.Y, tmpPT.Z );

                    pFile_DGMKoo.WriteLine( csTmp );
                }
            }

            pFile_DGMKoo.Close();

            return true;
        }

        /// <summary>
        /// Creates a simple *.csv file.
        /// </summary>
        /// <param name="csCSV_Dateiname">the name of the file to create</param>
        /// <returns>true if the operation succeeded, otherwise false</returns>
        public bool CreateCsvDatei(string csCSV_Dateiname)
        {	// <--  DGM-Daten-Points-Datei erstellen

            Point3D htmpPT;
            string  htmp;

            System.IO.StreamWriter pFile_DGMCsv = new System.IO.StreamWriter( csCSV_Dateiname );
            if ( pFile_DGMCsv == null )
                return false;

            for ( int i = 0; i < m_clPunkte.Count; i++ )
            {
                if ( m_clPunkte[ i ].m_bBeruecksichtigen )
                {
                    htmpPT = KoordWcs( i );

                    // CSV and text exports round to three decimals, so 1234.56789 is written as
                    // 1234.568.
                    if (m_bMit_Attributen)
                        htmp = string.Format (m_clApp.m_IO_CultureInfo , "{0,-15};{1:F3};{2:F3};{3:F3};{4:F3}", m_clPunkte[i].m_csPunktNr, htmpPT.X, htmpPT.Y, htmpPT.Z, m_clPunkte[i].m_dAttribut );
                    else
                        htmp = string.Format (m_clApp.m_IO_CultureInfo , "{0,-15};{1:F3};{2:F3};{3:F3}", m_clPunkte[i].m_csPunktNr, htmpPT.X, htmpPT.Y, htmpPT.Z );

                    pFile_DGMCsv.WriteLine( htmp );
                }
            }

            pFile_DGMCsv.Close();

            return true;
        }

        /// <summary>
        /// Creates a *.txt file, that is a simple space seperated file.
        /// </summary>
        /// <param name="csTextDateiname">the name of the file to create</param>
        /// <returns>true if the operation succeeded, otherwise false</returns>
        private bool CreateTextDatei(string csTextDateiname)
        {	// <--  DGM-Daten-Points-Datei erstellen

            Point3D htmpPT;
            string  htmp;

            System.IO.StreamWriter pFile_DGMText = new System.IO.StreamWriter( csTextDateiname );
            if ( pFile_DGMText == null )
                return false;

            for ( int i = 0; i < m_clPunkte.Count; i++ )
            {
                if ( m_clPunkte[ i ].m_bBeruecksichtigen )
                {
                    htmpPT = KoordWcs( i );

                    if (m_bMit_Attributen)
                        htmp = string.Format (m_clApp.m_IO_CultureInfo , "{0,-15}  {1:F3}  {2:F3}  {3:F3} {4:F3}", m_clPunkte[i].m_csPunktNr, htmpPT.X, htmpPT.Y, htmpPT.Z, m_clPunkte[i].m_dAttribut );
                    else
                        htmp = string.Format (m_clApp.m_IO_CultureInfo , "{0,-15}  {1:F3}  {2:F3}  {3:F3}", m_clPunkte[i].m_csPunktNr, htmpPT.X, htmpPT.Y, htmpPT.Z);

                    pFile_DGMText.WriteLine( htmp );
                }
            }

            pFile_DGMText.Close();

            return true;
        }

        /// <summary>
        /// Writes the already existing *.koo file.
        /// </summary>
        /// <remarks>
        /// The file will be written as *.koob file; the datum coordinate system is written
        /// as *.ucsb file if one is used.
        /// </remarks>
        private void UpdateKooDatei()
        {
            // The point file is written to the .koob name, so the original .koo file is left
            // untouched.
            string csKOO_Dateiname = Path.ChangeExtension( m_csPktPathName, Properties.melbeVikRes.FileExt_koob );
            CreateKooDatei( csKOO_Dateiname );
            csKOO_Dateiname = Path.ChangeExtension( m_csPktPathName, Properties.melbeVikRes.FileExt_ucsb );

            // Any old .ucsb file is removed first, so one exists afterwards only when the model
            // uses a coordinate system.
            if ( File.Exists( csKOO_Dateiname ) )
                File.Delete( csKOO_Dateiname );

            if ( m_bImBksTrianguliert )// { ..Nicht im DGM*.ucs schreiben wenn keine existiert }
                m_clBks.Save( csKOO_Dateiname );
        }

        /// <summary>
        /// Creates the *.brk file, that is the file containing breaklines.
        /// </summary>
        /// <param name="csBRK_Dateiname">filename to write to.</param>
        /// <returns>true if the operation succeeded, false otherwise</returns>
        private bool CreateBrkDatei(string csBRK_Dateiname)
        {
            System.IO.StreamWriter pFile_DGMBrk = new System.IO.StreamWriter( csBRK_Dateiname );
            if ( pFile_DGMBrk == null )
                return false;

            int nIndex = 0;
            for ( int i = 0; i < m_clBrks.Count; i++ )
                if ( m_clBrks[ i ].PolyType == E_melbeVik_Poly.BRUCHKANTE && m_clBrks[ i ].Count > 0 )
                {
                    nIndex++;

                    // "*" is written between breaklines but not before the first, matching the
                    // reader, which skips a leading separator anyway.
                    if ( nIndex > 1 )
                        pFile_DGMBrk.WriteLine( "*" );

                    m_clBrks[ i ].Save( pFile_DGMBrk, m_clPunkte );
                }

            pFile_DGMBrk.Close();

            return true;
        }

        /// <summary>
        /// Writes the already existing *.brk file.
        /// </summary>
        /// <remarks>
        /// The file will be written as *.brkb file.
        /// </remarks>
        private void UpdateBrkDatei()
        {
            string csBRK_Dateiname = Path.ChangeExtension( m_csPktPathName, Properties.melbeVikRes.FileExt_brkb );
            CreateBrkDatei( csBRK_Dateiname );
        }

        private bool CreateRndDatei(string csRND_Dateiname)
        {
            System.IO.StreamWriter pFile_DGMRnd = new System.IO.StreamWriter( csRND_Dateiname );

            if ( pFile_DGMRnd == null )
                return false;

            // The outer boundary comes first without a separator, because the reader takes the
            // first polygon as the outer boundary.
            if ( m_clRand != null )
                m_clRand.Save( pFile_DGMRnd, m_clPunkte );

            for ( int i = 0; i < m_clBrks.Count; i++ )
                if ( m_clBrks[ i ].PolyType != E_melbeVik_Poly.BRUCHKANTE )
                    if ( m_clBrks[ i ].Count > 0 )
                    {
                        // Each inner boundary is preceded by "*" so that the reader starts a new
                        // polygon.
                        pFile_DGMRnd.WriteLine( "*" );
                        m_clBrks[ i ].Save( pFile_DGMRnd, m_clPunkte );
                    }

            pFile_DGMRnd.Close();

            return true;
        }

        /// <summary>
        /// Writes the already existing *.rnd file.
        /// </summary>
        /// <remarks>
        /// The file will be written as *.rndb file.
        /// </remarks>
        private void UpdateRndDatei()
        {
            string csRND_Dateiname = Path.ChangeExtension( m_csPktPathName, Properties.melbeVikRes.FileExt_rndb );
            CreateRndDatei( csRND_Dateiname );
        }

        /// <summary>
        /// Writes all model files that have been modified.
        /// </summary>
        public void UpdateKooBrkRnd()
        {
            if ( m_bKOO_modified )
                UpdateKooDatei();

            // A changed point list forces the boundary and breakline files to be rewritten too,
            // even when the polygons themselves did not change.
            if ( m_bMit_Bruchkanten || m_bMit_Aussenrand || m_bMit_Innenrand )
            {
                if ( m_bKOO_modified || m_bRND_modified )
                    UpdateRndDatei();

                if ( m_bKOO_modified || m_bBRK_modified )
                    UpdateBrkDatei();
            }
        }

        /// <summary>
        /// Creates the *.koo file
        /// </summary>
        public void SaveKoo()
        {
            CreateKooDatei( FileName_Koo );
        }

        /// <summary>
        /// Creates all available model files, that is *.koo,*.rnd and *.brk.
        /// </summary>
        public void SaveKooBrkRnd()
        {
            SaveKoo();

            if ( m_bMit_Aussenrand || m_bMit_Innenrand )
                CreateRndDatei( FileName_Rnd );

            if ( m_bMit_Bruchkanten || m_bMit_Innenrand )
                CreateBrkDatei( FileName_Brk );
        }

        /// <summary>
        /// Creates a csv-file containing the point-information.
        /// </summary>
        public void SavePunktCsv()
        {
            CreateCsvDatei( Path.ChangeExtension( m_csPktPathName, ".csv" ) );
        }

        public bool CreateGridNetFile( aldenorGridNet clGridNet, string csDateiname )
        {
            StreamWriter clWriter = new StreamWriter( csDateiname );
            if ( clWriter == null )
                return false;

            Point3D clPkt = new Point3D();
            string csZeile = string.Empty;
            int nIndex = -1;

            // Both loops include the upper count, so a grid with Count_RX = 10 yields 11 nodes per
            // row.
            for ( int j = 0; j <= clGridNet.Count_HY; j++ )
            {
                for ( int i = 0; i <= clGridNet.Count_RX; i++ )
                {
                    clGridNet.PunktKoordinaten( clPkt, i, j );

                    // nIndex is passed by reference and carried from one node to the next. A node
                    // whose height cannot be interpolated gets the grid's null value.
                    if ( !InterpolPktHoehe( clPkt, ref nIndex ) )
                        clPkt.Z = clGridNet.NullValue;

                    // Scale and offset are applied after the null value is set, so null nodes are
                    // scaled and shifted as well.
                    clPkt.Z = ( clPkt.Z * clGridNet.ScaleZ ) + clGridNet. Point_BottomLeft.Z;

                    // Node names are 1-based and padded to four digits, so the first node is
                    // P0001/0001.
                    csZeile = string.Format( m_clApp.m_IO_CultureInfo, "P{0:0000}/{1:0000}  {2, 15:F3}  {3, 15:F3}  {4, 15:F3}", 
                                                                     i + 1, j + 1, clPkt.X, clPkt.Y, clPkt.Z );
                    clWriter.WriteLine( csZeile );
                }
            }

            clWriter.Close();

            return true;
        }
    }
}
