/*
 * Loads elevation points laid out as a regular grid from a text file and traces contour lines for
 * a given height. IstRasterFile reads the point file once to work out the columns, rows, spacing
 * and rotation from the first points. LoadData then reads the file again from the start into the
 * point collection, row by row. IsolinienBerechnen clears the contour list and passes every grid
 * cell to IsoQuadrat, which uses IsoSchnittpunkt to find where the level crosses the cell's edges.
 * The resulting segments are then ordered by CL_melbeVik_ContourLines.Sort. Points are addressed
 * through GetIndex, which depends on m_lxr and m_lyh matching the loaded points.
 */
using System ;
using System.IO ;
using System.Windows.Forms ;
using System.Globalization ;

using aldenor.GEO ;

namespace aldenor.DGM {
    public class CL_melbeVik_IsoGrid {

        /// <summary>
        /// Application object; FileName_Pkt passes it the point file path as the default directory.
        /// </summary>
        private CL_melbeVik_App           m_clApp ;
        private string                  m_csBaseName ;    // Name der Punktedatei ohne Verzeichnis
        private string                  m_csPktPathName ;   // aktueller Dateiname (für Save u.a.)
              
        private CL_melbeVik_Punkte        m_clPunkte ;

        private int                     m_lxr ;     // Raster-Anzahl Spalten
        private int                     m_lyh ;     // Raster-Anzahl Zeilen

        /// <summary>
        /// Extrema results that this instance keeps for itself. The R_min to Z_max properties read
        /// and write the copies held in m_clPunkte instead.
        /// </summary>
        private double                  m_dR_min ;
        private double                  m_dR_max ;
        private double                  m_dH_min ;
        private double                  m_dH_max ;
        private double                  m_dZ_min ;
        private double                  m_dZ_max ;

        /// <summary>
        /// Set by IstRasterFile: m_dStepR is the distance from the first point to the second,
        /// m_dStepH the distance from the first point to the first point of the second row.
        /// </summary>
        private double                  m_dStepR ;
        private double                  m_dStepH ;
        /// <summary>
        /// Set by IstRasterFile to the direction from the first point to the first point of the
        /// second row.
        /// </summary>
        private double                  m_dRotation ;
        private CL_melbeVik_ContourLines   m_clContourLines ;
       

        //...............................................................
        public CL_melbeVik_IsoGrid() {
            // Without an application argument a new application object of its own is created.
            m_clApp = new CL_melbeVik_App() ;
            Initialize() ; 
        }
        //...............................................................
        public CL_melbeVik_IsoGrid(CL_melbeVik_App clApp) {
            m_clApp = clApp ; 
            Initialize() ; 
        }
        
        
        //...............................................................
        public void Initialize() {
            // Initialize creates fresh point and contour collections and resets the file names;
            // Clear keeps the file names and empties the existing collections.
            m_csBaseName    = "" ; 
            m_csPktPathName = "" ; 
            m_clPunkte      = new CL_melbeVik_Punkte() ;
            m_clContourLines  = new CL_melbeVik_ContourLines() ;
            m_lxr           = 0 ;
            m_lyh           = 0 ; 
            m_dR_min = m_dR_max = 0.0 ; 
            m_dH_min = m_dH_max = 0.0 ; 
            m_dZ_min = m_dZ_max = 0.0 ; 
            m_dStepR = m_dStepH = 0.0 ; 
            m_dRotation = 0.0 ; 
        }

        //...............................................................
        public void Clear() {
            m_clPunkte.Clear() ; 
            m_clContourLines.Clear() ; 

            m_lxr           = 0 ;
            m_lyh           = 0 ; 

            m_dR_min = m_dR_max = 0.0 ; 
            m_dH_min = m_dH_max = 0.0 ; 
            m_dZ_min = m_dZ_max = 0.0 ; 
            m_dStepR = m_dStepH = 0.0 ; 
            m_dRotation = 0.0 ; 
        }
        

        //...............................................................
        public CL_melbeVik_App Application { 
            get { return m_clApp ; } 
            set { m_clApp = value ;  }
        }

        //...............................................................
        public CL_melbeVik_Punkte Punkte { 
            get { return m_clPunkte ; } 
        }

        //...............................................................
        public int CountPoints {
            // The raw point count minus the count held in m_lAnzPktIdent.
            get { return m_clPunkte.Count-m_clPunkte.m_lAnzPktIdent ; }
        }
        //...............................................................
        public int CountXR {
            get { return m_lxr ; }
            set { m_lxr = value ; }
        }
        //...............................................................
        public int CountYH {
            get { return m_lyh ; }
            set { m_lyh = value ; }
        }

        //...............................................................
        public double StepXR { get { return m_dStepR ; } set { m_dStepR = value ; } }
        public double StepYH { get { return m_dStepH ; } set { m_dStepH = value ; } }
        public double Rotation { get { return m_dRotation ; } set { m_dRotation = value ; } }
        public CL_melbeVik_ContourLines ContourLines { get { return m_clContourLines ; } }
        //...............................................................
        public double R_min { get { return m_clPunkte.m_dR_min ; } set { m_clPunkte.m_dR_min = value ; } }
        //...............................................................
        public double R_max { get { return m_clPunkte.m_dR_max ; } set { m_clPunkte.m_dR_max = value ; } }
        
        //...............................................................
        public double H_min { get { return m_clPunkte.m_dH_min ; } set { m_clPunkte.m_dH_min = value ; } }
        //...............................................................
        public double H_max { get { return m_clPunkte.m_dH_max ; } set { m_clPunkte.m_dH_max = value ; } }
        
        //...............................................................
        public double Z_min { get { return m_clPunkte.m_dZ_min ; } set { m_clPunkte.m_dZ_min = value ; } }
        //...............................................................
        public double Z_max { get { return m_clPunkte.m_dZ_max ; } set { m_clPunkte.m_dZ_max = value ; } }

        
        //...............................................................
        // Pointer und Zugriff auf "Basename" des FileName_Pkt (d.h. ohne Ext und Pfad)
        public string BaseName { get { return m_csBaseName ; } }

        //...............................................................
        //	Pointer und Zugriff auf den Punktedatei-Dateinamen inkl. PathName
        public string FileName_Pkt {
            get { return m_csPktPathName ; }
            set { 
                m_csPktPathName = value ;
                // The base name and the application's default path follow every assignment of the
                // path through this property.
                m_csBaseName = Path.GetFileNameWithoutExtension(m_csPktPathName) ; 
                m_clApp.SetDefaultPath(m_csPktPathName) ; 
            } 
        }


        //...............................................................
        // 
        public int GetIndex(int lx, int ly) {
            if ((lx < 0) || (lx >= m_lxr)) return -1 ; 
            if ((ly < 0) || (ly >= m_lyh)) return -1 ; 
            // Row-major index: with m_lxr = 4, column 1 of row 2 gives 4*2+1 = 9. A coordinate
            // outside the grid gives -1.
            return (m_lxr*ly)+lx ; 
        }



        //...............................................................
        // Füllt das Raster mit den Punkten
        // eines vorhandenen GridNet
        public bool Create(aldenorGridNet clGridNet) {
            int lInd ;

            // The grid is rebuilt from scratch; m_lxr and m_lyh are then taken from the grid net
            // so that GetIndex matches the point order.
            Punkte.Clear() ; 

            m_lxr = clGridNet.Count_RX ; 
            m_lyh = clGridNet.Count_HY ; 

            for(int ly=0; ly<m_lyh; ly++) {
                for(int lx=0; lx<m_lxr; lx++) {
                    // Points are added row by row with no point number, so the order of insertion
                    // equals GetIndex order.
                    Punkte.AddNewPunkt(clGridNet.PunktKoordinaten(lx, ly), null, out lInd) ; 
                }
            }

            return true ; 

        }



        //...............................................................
        // Kein read-only property weil versteckte Funktion
        // Extrema
        public void Extrema() {
            // Only points marked Beruecksichtigen count. The first such point seeds all six values
            // and every later one widens them.
            bool bFirstPoint = true ; 
            for(int l=0; l<Punkte.Count; l++) {
                if (Punkte[l].Beruecksichtigen) { 
                    if (bFirstPoint) {
                        m_dR_min = Punkte[l].Koordinaten.X ; 
                        m_dR_max = Punkte[l].Koordinaten.X ; 
                        m_dH_min = Punkte[l].Koordinaten.Y ; 
                        m_dH_max = Punkte[l].Koordinaten.Y ; 
                        m_dZ_min = Punkte[l].Koordinaten.Z ; 
                        m_dZ_max = Punkte[l].Koordinaten.Z ; 
                        bFirstPoint = false ; 
                    } else { 
                        m_dR_min = Math.Min(m_dR_min, Punkte[l].Koordinaten.X) ; 
                        m_dR_max = Math.Max(m_dR_max, Punkte[l].Koordinaten.X) ; 
                        m_dH_min = Math.Min(m_dH_min, Punkte[l].Koordinaten.Y) ; 
                        m_dH_max = Math.Max(m_dH_max, Punkte[l].Koordinaten.Y) ; 
                        m_dZ_min = Math.Min(m_dZ_min, Punkte[l].Koordinaten.Z) ; 
                        m_dZ_max = Math.Max(m_dZ_max, Punkte[l].Koordinaten.Z) ; 
                    }
                }
            }
            // Without any counted point the values stored in Punkte stay unchanged.
            if (!bFirstPoint) {
                R_min = m_dR_min ; R_max = m_dR_max ; 
                H_min = m_dH_min ; H_max = m_dH_max ; 
                Z_min = m_dZ_min ; Z_max = m_dZ_max ; 
            }
        }


    
        //***************************************************************
        internal bool Scan_Inputzeile(string szZeile, out string szPunktnr, Point3D PktNeu) {
            // Same field rules as the profile-line parser: space, comma, semicolon and tab
            // separate fields, and numbers use the invariant culture. The number and coordinates
            // are written to the arguments as they are parsed.
            char[] delimiterChars = {' ', ',', ';', '\t'} ;
            CultureInfo provider = CultureInfo.InvariantCulture ;

            szPunktnr = string.Empty ; 

            string[] fields = szZeile.Split(delimiterChars, 
                                            StringSplitOptions.RemoveEmptyEntries) ; 

            if (fields.Length < 1) return false ; 

            try
            {
                szPunktnr = fields[0].Trim() ; 

                if (fields.Length < 2) return false ; 
                PktNeu.X = double.Parse( fields[1], 
                                        NumberStyles.Float, 
                                        provider) ; 

                if (fields.Length < 3) return false ; 
                PktNeu.Y = double.Parse( fields[2], 
                                        NumberStyles.Float, 
                                        provider) ; 

                // A line with fewer than four fields returns false. A field that cannot be parsed
                // throws and also returns false through the catch, which is how header lines are
                // rejected.
                if (fields.Length < 4) return false ; 
                PktNeu.Z = double.Parse( fields[3], 
                                        NumberStyles.Float, 
                                        provider) ; 
            }
            catch
            {
                    // Hier kommt man beim Einlesen der Header hin = NON Problem 
                return(false) ; 
            }

            return true ; 
        }




        //***************************************************************
        // Methode prüft eine Datei, ob sie der Format eines Rasters
        // besitzt und liefert ggf. Anzahl der Zeilen und Spalten
        public bool IstRasterFile(StreamReader clReader, out int lAnzSpalten, out int lAnzZeilen) {
            int                 lSpalten ;
            int                 lZeilen ;
            double              dX12, dY12, dDirS12 ;
            double              dX23, dY23, dDirS23 ;
            double              dBasisRot ;     // Baseline-Richtung
            double              dBasisDirLower, dBasisDirUpper ;                    // Schranken Richtung innerhalb der Zeile
            double              dBasisStepDir,
                                dBasisStepDirLower, dBasisStepDirUpper ;            // Schranken Richtung Zeilenwechsel

            string              szZeile ;
            Point3D             PktP1 = new Point3D() ;
            Point3D             PktP2 = new Point3D() ;
            Point3D             PktP3 = new Point3D() ;
            Point3D             PktPold = new Point3D() ;
          
            string              szPunktNr="" ;

            lAnzSpalten = 0 ; 
            lAnzZeilen = 0 ; 
        
            // The reader is rewound and its buffer dropped, so the check always starts at the
            // first line, whatever was read before.
            clReader.BaseStream.Position = 0 ; 
            clReader.DiscardBufferedData() ;

                //-----------------------------------------------------------
                // 2 Punkte für Richtung Baseline auf Spalte einlesen
            szZeile = clReader.ReadLine() ; 
            if (szZeile == null) { return(false) ; }
            szZeile = szZeile.Trim() ; 
            // The check comes after the read, so the file has to contain more lines after this
            // one.
            if (clReader.EndOfStream) { return(false) ; }
            if (!Scan_Inputzeile(szZeile, out szPunktNr, PktP1)) { return(false) ; }

            szZeile = clReader.ReadLine() ; 
            szZeile = szZeile.Trim() ; 
            if (clReader.EndOfStream) { return(false) ; }
            if (!Scan_Inputzeile(szZeile, out szPunktNr, PktP2)) { return(false) ; }

            dX12 = PktP2.X - PktP1.X ;
            dY12 = PktP2.Y - PktP1.Y ;
            // Angles wrap at 400 in the following lines, so a full turn is 400 units. The
            // tolerance is ±0.5 around the base direction, and 100 is a quarter turn.
            dDirS12 = aldenorGeo.Richtungswinkel(dX12, dY12) ; 
        
            dBasisRot = dDirS12 ;
            dBasisDirLower = dBasisRot - 0.5 ; if (dBasisDirLower < 0.0) dBasisDirLower += 400.0 ; 
            dBasisDirUpper = dBasisRot + 0.5 ; if (dBasisDirUpper > 400.0) dBasisDirUpper -= 400.0 ; 
            // Moving on to the next row has to be a quarter turn back from the direction along the
            // row. For a base direction of 50 this gives 350, with a band from 349.5 to 350.5.
            dBasisStepDir = dBasisRot-100.0 ; if (dBasisStepDir < 0.0) dBasisStepDir += 400.0 ; 
            dBasisStepDirLower = dBasisStepDir- 0.5 ; if (dBasisStepDirLower < 0.0) dBasisStepDirLower += 400.0 ; 
            dBasisStepDirUpper = dBasisStepDir+ 0.5 ; if (dBasisStepDirUpper > 400.0) dBasisStepDirUpper -= 400.0 ; 

                //-----------------------------------------------------------
                // PktP2 wird für den Vergleich in der Spalte benötigt
            PktPold.Set(PktP2) ;
        
                //--------------------------------------------
                // Anzahl Spalte bis die Zeile überschritten wird
            lSpalten = 1 ; 
            do {

                lSpalten++ ; 

                    // nächste Zeile
                szZeile = clReader.ReadLine() ; szZeile = szZeile.Trim() ; 
                // As above, at least one more line must follow the one just read.
                if (clReader.EndOfStream) { return(false) ; }
                if (!Scan_Inputzeile(szZeile, out szPunktNr, PktP3)) { return(false) ; }

                    //-------------------------------------------------
                    // Prüfung Richtung neuer Punkt zum alten Punkt
                dX23 = PktP3.X - PktPold.X ;
                dY23 = PktP3.Y - PktPold.Y ;
                dDirS23 = aldenorGeo.Richtungswinkel(dX23, dY23) ; 

                // PktPold then holds the point that ended the loop, which is the first point of
                // the second row.
                PktPold.Set(PktP3) ;
            } while (aldenorGeo.WinkelInIntervall(dDirS23, dBasisDirLower, dBasisDirUpper) != 0) ; 

                //-----------------------------------------------------------
                // Prüfung Richtung erster Punkt der neuen Zeile zum Startpunkt
            double dX = PktPold.X - PktP1.X ;
            dY23 = PktPold.Y - PktP1.Y ;
            dDirS23 = aldenorGeo.Richtungswinkel(dX, dY23) ; 
            // The vector from the first point to the start of the second row must point in the
            // row-step direction, or the file is not taken as a grid.
            if (aldenorGeo.WinkelInIntervall(dDirS23, dBasisStepDirLower, dBasisStepDirUpper) == 0) { return(false) ; }

                //-------------------------------------------------
                // weitere Spalten bestimmen
            lAnzSpalten = lSpalten ; 
            // lZeilen = 1 counts the first row. lSpalten = 1 counts the start of the second row,
            // which has already been read.
            lZeilen = 1 ; 
            lSpalten = 1 ; 
            while (!clReader.EndOfStream) {

                szZeile = clReader.ReadLine() ;
                lSpalten++ ;
                if (lSpalten == lAnzSpalten) { 
                    lSpalten=0 ; 
                    lZeilen++ ; 
                }
            }

            lAnzZeilen = lZeilen ;

                //------------------------------------------------------
                // Parameter für das Gitter bestimmen
            m_dRotation = aldenorGeo.Richtungswinkel(PktP1, PktPold) ; 
            // The row spacing is the distance to the first point of the second row, and the column
            // spacing is the distance to the second point of the first row.
            m_dStepH = PktP1.Distance2D(PktPold) ; 
            m_dStepR = PktP1.Distance2D(PktP2) ; 

            return(true) ; 
        
        }//IstRasterFile ()


        //***************************************************************
        // Methode lädt eine Punktedatei
        public bool LoadData() {
            int         lSpalten, lZeilen, lInd ;
            string      szZeile, szPunktnr="" ;
            Point3D     Punkt = new Point3D() ; 

            // Points already held are dropped before loading.
            Punkte.Clear() ; 

                //-----------------------------------------------------------
                // Datei öffnen
            StreamReader InFile = new StreamReader(m_csPktPathName) ;
            if (InFile == null) return(false) ; 
        
                //-----------------------------------------------------------
                // prüfen, ob Datei im Format eines Punktefeldes vorliegt
                // d.h. Raster-Struktur (äquidistant) besitzt
            if (!IstRasterFile(InFile, out lSpalten, out lZeilen)) { 
                InFile.Close() ; return(false) ; }
        
                //-----------------------------------------------------------
                // Punkte einlesen
            InFile.BaseStream.Position = 0 ; 
            InFile.DiscardBufferedData() ;

            m_lyh = lZeilen ;
            m_lxr = lSpalten ; 

            // Only columns × rows lines are read, in GetIndex order; lines after the last complete
            // row are not read.
            for(int ly=0; ly<m_lyh; ly++) {
                for(int lx=0; lx<m_lxr; lx++) {
                    szZeile = InFile.ReadLine() ; 
                    // A line that does not parse ends loading with false.
                    if (!Scan_Inputzeile(szZeile, out szPunktnr, Punkt)) { 
                        InFile.Close() ; return(false) ; }
                    // The same Point3D instance is filled again for every line.
                    Punkte.AddNewPunkt(Punkt, szPunktnr, out lInd) ; 
                }
            }

            InFile.Close() ; 

            return(true) ; 
        }

    

        //***************************************************************
        //...............................................................
        public bool QueryKooDateinameForInput(string csDlgTitle, string csStdFilePath) {
            OpenFileDialog clDlgFile = new OpenFileDialog() ; 

            clDlgFile.Title       = csDlgTitle ; 
            clDlgFile.Multiselect = false ;  
            clDlgFile.AddExtension = true ; 
            // The default extension and the filter come from the project's resources.
            clDlgFile.DefaultExt  = aldenor.DGM.Properties.melbeVikRes.IDS_EXT_31007 ; // Default file extension 
            clDlgFile.Filter      = aldenor.DGM.Properties.melbeVikRes.IDS_EXT_31012 ; 
            clDlgFile.InitialDirectory = csStdFilePath ;
            clDlgFile.FileName    = m_csPktPathName ; 

            if (clDlgFile.ShowDialog() != DialogResult.OK) {
                return(false) ; 
            }
            // The path is stored directly instead of through FileName_Pkt, so BaseName and the
            // application's default path are not updated here.
            m_csPktPathName = clDlgFile.FileName ; 

            return(true) ; 
        }





        //***************************************************************
        // Schnittpunkt mit Z = const
        // Liegt Pkt innerhalb des Rechtecks P1-P2,
        // dann TRUE ansinst FALSE
        internal bool IsoSchnittpunkt(Point3D Pkt, Point3D P1, Point3D P2, double dZaktuell) {
            double          ds, dFaktor, dZmin, dZmax ;
            Point3D         Pold = new Point3D(), Pnew = new Point3D() ; 
            

                //------------------------------------------------------
                // prüfen, ob zwischen P1 und P2
            dZmin = Math.Min(P1.Z, P2.Z) ; 
            dZmax = Math.Max(P1.Z, P2.Z) ; 
            // The level must lie between the two heights, end values included. An edge with equal
            // heights never counts, which also prevents a division by zero below.
            if (dZmin > dZaktuell) return(false) ; 
            if (dZmax < dZaktuell) return(false) ; 
            if (dZmin == dZmax) return(false) ; 

                //------------------------------------------------------
                // Sortierung der Punkte von links unten
            Pold.Set(P1) ; 
            Pnew.Set(P2) ; 
            if (P1.X > P2.X) {
                Pold.Set(P2) ; Pnew.Set(P1) ;
            } else {
                if (P1.X == P2.X) {
                    if (P1.Y > P2.Y) {
                        Pold.Set(P2) ; Pnew.Set(P1) ;
                    }
                }
            }

                //------------------------------------------------------
                // Schnittpunktberechnung
            ds = Pnew.Z-Pold.Z ; 
            // Linear interpolation along the edge. For the edge (0,0,10) to (10,0,20) at level 12
            // the factor is (12-10)/10 = 0.2, which gives X = 2 and Y = 0.
            dFaktor = (dZaktuell-Pold.Z)/ds ; 

        
            ds = Pnew.X-Pold.X ; 
            Pkt.X = Pold.X + ds*dFaktor ; 

            ds = Pnew.Y-Pold.Y ; 
            Pkt.Y = Pold.Y + ds*dFaktor ; 

            Pkt.Z = dZaktuell ; 

            return(true) ; 
        }





        //***************************************************************
        // Prüft die Lage der Linie im Quadrat
        // Rückgabe ist die Anzahl der Schnittpunkte
        internal int IsoQuadrat(Point3D Pkt1, Point3D Pkt2, Point3D Pkt3,Point3D Pkt4, int lx, int ly, double dZaktuell) {
            // lVLS1 and lVLS2 record which side (1 to 4) gave the first and the second
            // intersection. The order check for two intersections further down uses them.
            int             lVLS1, lVLS2 ;
            Point3D         P00 = new Point3D() ; 
            Point3D         P10 = new Point3D() ; 
            Point3D         P01 = new Point3D() ; 
            Point3D         P11 = new Point3D() ; 
            Point3D         SP = new Point3D() ; 
            int             lInd ;
            int             lAnzSchnitt ;
            bool            bCond ; 
            bool            bValid ; 

        
                //--------------------------------------------------
                // Initialisierung
            lAnzSchnitt = 0 ; 
            lVLS1 = lVLS2 = 1 ; 

                //--------------------------------------------------
                // Prüfung, ob alle Punkte beruecksichtigt werden dürfen ?
            bValid = true ; 
            // The corners are P00 = (lx,ly), P10 = (lx,ly+1), P11 = (lx+1,ly+1) and P01 =
            // (lx+1,ly). The caller keeps lx and ly below the last column and row, so every index
            // is valid.
            lInd = GetIndex(lx  , ly  ) ; P00.Set(Punkte[lInd].Koordinaten) ; 
            bValid = bValid & (Punkte[lInd].m_bBeruecksichtigen) ; 
            lInd = GetIndex(lx  , ly+1) ; P10.Set(Punkte[lInd].Koordinaten) ;     
            bValid = bValid & (Punkte[lInd].m_bBeruecksichtigen) ; 
            lInd = GetIndex(lx+1, ly+1) ; P11.Set(Punkte[lInd].Koordinaten) ;     
            bValid = bValid & (Punkte[lInd].m_bBeruecksichtigen) ; 
            lInd = GetIndex(lx+1, ly  ) ; P01.Set(Punkte[lInd].Koordinaten) ;     
            bValid = bValid & (Punkte[lInd].m_bBeruecksichtigen) ; 

            // If any corner is not marked Beruecksichtigen, the cell yields no segment.
            if (!bValid) return(lAnzSchnitt) ; 

                //--------------------------------------------------
                // Check auf Kollinearität der Quadratkante zur Isolinie
            if ((P00.Z == dZaktuell) && (P10.Z == dZaktuell) && 
                (P11.Z == dZaktuell) && (P01.Z == dZaktuell)) {  return(lAnzSchnitt) ; }

                //--------------------------------------------------
                // 1.Seite, P00 --->>---- P10
            if (IsoSchnittpunkt(SP, P00, P10, dZaktuell)) { 
                Pkt1.Set(SP) ; lVLS1=1 ;   
                lAnzSchnitt++ ; 
            }

                //--------------------------------------------------
                // 2.Seite, P10 ^        P11
                //          ^ Start    ^ Ziel
            if (IsoSchnittpunkt(SP, P10, P11, dZaktuell)) { 
                switch (lAnzSchnitt) {
                case 0:  Pkt1.Set(SP) ; lVLS1=2 ; break;              // Start für 2.Pkt
                case 1:  Pkt2.Set(SP) ; lVLS2=2 ; break;              // 2. Pkt --> Ziel zu Pkt1(Start)
                }
                lAnzSchnitt++ ; 
            }

                //--------------------------------------------------
                // 3.Seite, P11        P01
                //          ^ Ziel     ^ Start
            if (IsoSchnittpunkt(SP, P01, P11, dZaktuell)) { 
                switch (lAnzSchnitt) {
                case 0:  Pkt1.Set(SP) ; lVLS1=3 ;  break;
                case 1:  Pkt2.Set(SP) ; lVLS2=3 ;  break;              // 2. Pkt --> Ziel zu Pkt1(Start)
                case 2:  Pkt3.Set(SP) ;            break;
                }
                lAnzSchnitt++ ; 
            }
        
                //--------------------------------------------------
                // 4.Seite, P00        P01
                //          ^ Ziel     ^ Start
            if (IsoSchnittpunkt(SP, P00, P01, dZaktuell)) { 
                switch (lAnzSchnitt) {
                case 0:  Pkt1.Set(SP) ; lVLS1=4 ;  break;
                case 1:  Pkt2.Set(SP) ; lVLS2=4;   break;              // 2. Pkt --> Ziel zu Pkt1(Start)
                case 2:  Pkt3.Set(SP) ;            break;
                case 3:  Pkt4.Set(SP) ;            break;
                }
                lAnzSchnitt++ ; 
            }

                    //--------------------------------------------------
                    // Korrektur unplausible Schnittanzahlen
                if (lAnzSchnitt == 1) {                       // unzulässige Linie
                    lAnzSchnitt -- ; 
                } else if (lAnzSchnitt == 3) { 
                    lAnzSchnitt -- ; 
                } 


                    // Plausibilitätscheck Linie entgegen Quadrat Laufrichtung
                    //      oder nur einer kleinem Ausschnitt, betrifft nur 1 Ecke
                if (lAnzSchnitt <= 2) {
                    // The height of the corner shared by the sides that were hit decides whether
                    // Pkt1 and Pkt2 swap. For example, after hits on sides 1 and 2, the points are
                    // swapped when P10 lies below the level. The direction of each segment thus
                    // follows the heights.
                    if (lAnzSchnitt == 2) {
                        bCond = true ; 
                        switch (lVLS1) {
                        case  1: 
                            if ((lVLS2 == 2) || (lVLS2 == 3)) { 
                                bCond = (P10.Z < dZaktuell) ;
                            } else if (lVLS2 == 4) bCond = (P00.Z > dZaktuell) ;
                            break ; 
                        case  2:
                            if ((lVLS2 == 3) || (lVLS2 == 4)) bCond = (P11.Z < dZaktuell) ;
                            break ; 
                        case  3:
                            bCond = (P01.Z < dZaktuell) ;
                            break ; 
                        }
                        if (bCond) {                      // Punktindex vertauschen
                            SP.Set(Pkt1) ;
                          Pkt1.Set(Pkt2) ;
                          Pkt2.Set(SP) ;
                        }
                    }
                    return(lAnzSchnitt) ; 
                }


                //--------------------------------------------------
                //  4 Schnittpunkte im Quadrat  P00....P11 bekannt
                //  d. h. Es ist ein Sattel-Quadrat 
                double  dZmean = (P00.Z + P10.Z + P11.Z + P01.Z)/4.0 ;
                if ((P10.Z <= dZaktuell) && 
                    (dZmean <= dZaktuell)) { 
                    // P00 and P10 are used only as scratch space here and are no longer needed as
                    // corners. The result is old points (4,1,2,3), so side 4 pairs with side 1 and
                    // side 2 pairs with side 3.
                    P00.Set(Pkt4) ; P10.Set(Pkt1) ; Pkt4.Set(Pkt3) ;
                    Pkt3.Set(Pkt2) ; Pkt1.Set(P00) ; Pkt2.Set(P10) ;
                } else if ((P10.Z >= dZaktuell) && 
                           (dZmean >= dZaktuell)) { 
                       // Pkt2 and Pkt4 swap, giving old points (1,4,3,2): the same side pairs as
                       // above, in the other direction.
                       P00.Set(Pkt2) ; Pkt2.Set(Pkt4) ; Pkt4.Set(P00) ; 
                } else if ((P00.Z > dZaktuell) && 
                           (dZmean > dZaktuell)) {      
                    // Each pair swaps, giving old points (2,1,4,3): side 2 pairs with side 1 and
                    // side 4 pairs with side 3. If no condition applies, the order (1,2,3,4) stays
                    // and joins side 1 with side 2 and side 3 with side 4.
                    SP.Set(Pkt2) ; Pkt2.Set(Pkt1) ; Pkt1.Set(SP) ; 
                    SP.Set(Pkt3) ; Pkt3.Set(Pkt4) ; Pkt4.Set(SP) ; 
                }

            return(lAnzSchnitt) ; 
        }





        //..................................................................................
        // Rückgabe ist die Anzahl der Liniensegmente
        internal long IsoGetKanten(double dZaktuell) {
            int         lAnzSchnitt = 0 ; 
            Point3D     P00 = new Point3D() ; 
            Point3D     P10 = new Point3D() ; 
            Point3D     P01 = new Point3D() ; 
            Point3D     P11 = new Point3D() ; 

                //--------------------------------------------------
                // Schleife über alle Quadrate
            for(int ly=0; ly<m_lyh-1; ly++) {
                for(int lx=0; lx<m_lxr-1; lx++) {
                    // The four points are passed in the order IsoQuadrat expects for Pkt1 to Pkt4.
                    // The first pair forms a segment whenever there is one, and the second pair
                    // forms one only for saddle cells.
                    if ((lAnzSchnitt = IsoQuadrat(P00, P10, P01, P11, lx, ly, dZaktuell)) > 0) {
                        Line3D LineCo = new Line3D(P00, P10) ;
                        m_clContourLines.Add(LineCo) ; 
                        if (lAnzSchnitt > 2) { 
                            LineCo = new Line3D(P01, P11) ;
                            m_clContourLines.Add(LineCo) ; 
                        }
                    }
                }
            }

            // This is the total number of segments in the list, including any that were there
            // before; IsolinienBerechnen clears the list first.
            return(m_clContourLines.Count) ;
        }//IsoGetKanten ()



        //..................................................................................
        // Sortierung der Linien 
        public int IsolinienBerechnen(double dZaktuell) {
            // Segments from an earlier level are removed, so the result holds only this level's
            // segments, already ordered into chains.
            ContourLines.Clear() ; 
            IsoGetKanten(dZaktuell) ; 
            m_clContourLines.Sort() ; 

            return(m_clContourLines.Count) ; 
        
        }//IsolinienBerechnen ()
 
    }//class CL_melbeVik_IsoGrid
}//..namespace aldenor.DGM
