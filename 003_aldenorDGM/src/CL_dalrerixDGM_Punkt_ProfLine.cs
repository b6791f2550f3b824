/*
 * Holds one profile-line point: a point number, 3D coordinates, a step width, a count, a
 * line-segment action and a 2D flag, and can fill the number and coordinates from a text line. The
 * default constructor creates the coordinate object before Clear sets the defaults. The copy
 * constructor gives the new instance its own Point3D built from the source's coordinates.
 */
using System;
using System.Globalization ;         // for culture info

using aldenor.GEO ;

namespace aldenor.DGM {
    
    public class CL_dalrerixDGM_Punkt_ProfLine {
        public string                           m_szPktNr ;
        public Point3D                          m_dKoord ;
        public double                           m_dStep ;
        public int                              m_nAnzahl ;
        public eVGB_LINESEGMENT                 m_eLinWhatToDo ;
        public bool                             m_b2D ;
    

        //...............................................................
        public CL_dalrerixDGM_Punkt_ProfLine() { 
            // Clear writes into m_dKoord, so the point has to exist before Clear is called.
            m_dKoord = new Point3D() ; 
            Clear() ; 
        }

        //...............................................................
        public CL_dalrerixDGM_Punkt_ProfLine(CL_dalrerixDGM_Punkt_ProfLine clFromPunkt) { 
            m_dKoord = new Point3D(clFromPunkt.m_dKoord) ; 
            m_szPktNr = clFromPunkt.m_szPktNr ;
            m_dStep = clFromPunkt.m_dStep ;
            m_nAnzahl = clFromPunkt.m_nAnzahl ;
            m_b2D = clFromPunkt.m_b2D ;

            m_eLinWhatToDo = clFromPunkt.m_eLinWhatToDo ; 
        }

        
        //...............................................................
        public void Clear() { 
            m_szPktNr = "*NN*" ; 

            m_dKoord.X = m_dKoord.Y = m_dKoord.Z = 0.0 ; 

            // The default step width is 25.0, the count is 0, the 2D flag is off and the segment
            // action is StepPunkte.
            m_dStep = 25.0 ; 
            m_nAnzahl = 0 ; 
            m_b2D = false ; 

            m_eLinWhatToDo = eVGB_LINESEGMENT.StepPunkte ;
        }


        //...............................................................
        public bool Scan_Inputzeile(string szZeile) {              // Input Zeile
            char[]              delimiterChars = {' ', ',', ';', '\t'} ;
            CultureInfo         provider = CultureInfo.InvariantCulture ;

            // Spaces, commas, semicolons and tabs all separate fields, and a run of them counts as
            // one separator. A decimal comma therefore cannot be used: "7 1,5 2 3" gives five
            // fields.
            string[] fields = szZeile.Split(delimiterChars, 
                                            StringSplitOptions.RemoveEmptyEntries) ; 

            if (fields.Length < 1) return false ; 

            try
            {
                // Each field is stored as soon as it is read, so a line that fails later still
                // changes the point number and any coordinates already parsed. For "12 100.5
                // 200.25" the number, X and Y are set and false is returned.
                m_szPktNr = fields[0].Trim() ; 

                if (fields.Length < 2) return false ; 
                // The invariant culture makes the dot the decimal separator. A non-numeric field,
                // such as a header word, throws and ends in the catch below with false.
                m_dKoord.X = double.Parse( fields[1], 
                                        NumberStyles.Float, 
                                        provider) ; 

                if (fields.Length < 3) return false ; 
                m_dKoord.Y = double.Parse( fields[2], 
                                        NumberStyles.Float, 
                                        provider) ; 

                if (fields.Length < 4) return false ; 
                m_dKoord.Z = double.Parse( fields[3], 
                                        NumberStyles.Float, 
                                        provider) ; 
            }
            catch
            {
                    // Hier kommt man beim Einlesen der Header hin = NON Problem 
                return(false) ; 
            }



            // Reached only when number, X, Y and Z were all read; any fields after the fourth are
            // ignored.
            return true ; 
        }

    }//..end of CL_dalrerixDGM_Punkt_ProfLine

}//..end of namespace aldenor.DGM
