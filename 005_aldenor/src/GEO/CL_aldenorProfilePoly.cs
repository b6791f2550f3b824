/*
 * Holds a profile as an ordered list of points, each with a point number, a position, an
 * original-point flag and a separate interpolated height. Points are read from and written to text
 * files in columns (number, X, Y, Z) using a culture the caller supplies. m_csFileName is shared
 * by the load and save methods and the file dialogs that set it. Other methods measure plan (2D)
 * length along the polyline, report height and slope ranges, densify the polyline at a fixed step,
 * and fill heights between original points by linear interpolation. Height and slope ranges skip
 * points whose interpolated height equals the caller's "not interpolated" marker.
 */
#pragma warning disable CS0105 // Using directive appeared previously in this namespace
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using aldenor;
using aldenor.TG;
#pragma warning restore CS0105



namespace aldenor.GEO
{
   public class CL_aldenorProfilePoly : List<aldenorPointCut3D>
        {
        /// <summary>
        /// m_csFileName is the path every LoadFile and Save overload uses; the overloads taking a
        /// file name and both dialogs overwrite it.
        /// </summary>
        public string m_csName;
        public string m_csFileName;

        public CL_aldenorProfilePoly()
        {
            m_csName = String.Empty;
            m_csFileName = String.Empty;
        }

        /// <summary>
        /// Every converted point is marked original, so Save does not renumber it.
        /// </summary>
        public CL_aldenorProfilePoly( PolyLine3D clPoly) // convert 'polyLine3D'' to 'profilePoly'
        {
            m_csName = String.Empty;
            m_csFileName = String.Empty;

            for( int i = 0; i < clPoly.Count; i++)
                {
                aldenorPointCut3D dPkt = new aldenorPointCut3D( clPoly[i]);
                dPkt.m_bOrgPkt = true;
                Add( dPkt);
                }

        } // constructor normale 3d polygon

        /// <summary>
        /// Copies the name and file name and adds each point's own Clone() result, not the same
        /// point object.
        /// </summary>
        public CL_aldenorProfilePoly Clone()
        {
            CL_aldenorProfilePoly  clProf = new CL_aldenorProfilePoly();

            clProf.m_csName = this.m_csName;
            clProf.m_csFileName = this.m_csFileName;
            for( int i = 0; i < this.Count; i++)
                clProf.Add( this[i].Clone());

            return clProf;
        }

        public void  Initialize()
        {
            Clear();
            m_csName = String.Empty;
            m_csFileName = String.Empty;
        }

        /// <summary>
        /// Appends one point per line of m_csFileName without clearing existing points. A comma
        /// counts as a separator only for the invariant culture or English, where it is not the
        /// decimal mark. Returns false if the file is missing or any line has fewer than four
        /// fields or fails to parse; points read before that line stay in the list.
        /// </summary>
        public bool LoadFile( System.Globalization.CultureInfo  clIO_CultureInfo)
        {
            char[] vcSepdefaultValue = new char[] { ' ', '\t', ';' };
            char[] vcSepInvariant = new char[] { ' ', '\t', ';', ',' };
            char[] vcSep = vcSepdefaultValue;

            if( clIO_CultureInfo.Equals( System.Globalization.CultureInfo.InvariantCulture) || clIO_CultureInfo.TwoLetterISOLanguageName.Equals( "en"))
                vcSep = vcSepInvariant;

            bool                    bRet = false;
            string[]                vSplit;
            aldenorPointCut3D           dPkt;

            if( !System.IO.File.Exists( m_csFileName))
                    return bRet;

            System.IO.StreamReader  dFile = new System.IO.StreamReader( m_csFileName);

            if( dFile == null)
                    return bRet;

            try {

                while( dFile.Peek() > -1)
                    {
                    dPkt = new aldenorPointCut3D();
                    vSplit = dFile.ReadLine().Split( vcSep, StringSplitOptions.RemoveEmptyEntries);

                    dPkt.m_csPunktnr = vSplit[0].Trim();
                    dPkt.m_clPoint.X = Double.Parse( vSplit[1], clIO_CultureInfo);
                    dPkt.m_clPoint.Y = Double.Parse( vSplit[2], clIO_CultureInfo);
                    dPkt.m_clPoint.Z = Double.Parse( vSplit[3], clIO_CultureInfo);
                    dPkt.m_bOrgPkt = true;

                    Add(dPkt);
                    }
                bRet = true;

            }

            catch(Exception)
            {
            }
            finally
            {
                // Runs whether or not parsing threw, so the reader is always closed.
                dFile.Close();
            }

            return bRet;
        }

        /// <summary>
        /// Overwrites m_csFileName. Points not marked original are renumbered P_1, P_2, … in list
        /// order, and the new numbers stay on the points. Each line holds the number left-aligned
        /// in 15 characters, then X, Y and Z right-aligned in 24 characters with up to 18
        /// significant digits, formatted by the given culture.
        /// </summary>
        public bool Save( System.Globalization.CultureInfo  clIO_CultureInfo)
        {
            string  csText;
            int     nPktNr = 0;

            System.IO.StreamWriter  dFile = new System.IO.StreamWriter( m_csFileName);

            if( dFile == null)
                    return false;

            for( int i = 0; i < this.Count; i++)
                {
                if( !this[i].m_bOrgPkt)
                    {
                    nPktNr++;
                    this[i].m_csPunktnr = "P_" + nPktNr.ToString();
                    }

                csText = string.Format( clIO_CultureInfo,"{0,-15}  {1, 24:G18}  {2, 24:G18}  {3, 24:G18}",
                                                  this[i].m_csPunktnr, this[i].m_clPoint.X, this[i].m_clPoint.Y, this[i].m_clPoint.Z);
                dFile.WriteLine( csText);
                }

            dFile.Close();

            return true;
        }

        /// <summary>
        /// Same layout and renumbering as Save above, but the third value is the stored Z when bOrg
        /// is true and the interpolated height otherwise.
        /// </summary>
        public bool Save( bool bOrg, System.Globalization.CultureInfo  clIO_CultureInfo)
        {
            string  csText;
            int     nPktNr = 0;

            double      dZ = 0.0;

            System.IO.StreamWriter  dFile = new System.IO.StreamWriter( m_csFileName);

            if( dFile == null)
                    return false;

            for( int i = 0; i < this.Count; i++)
                {
                if( !this[i].m_bOrgPkt)
                    {
                    nPktNr++;
                    this[i].m_csPunktnr = "P_" + nPktNr.ToString();
                    }

                if( bOrg)
                    dZ = this[i].m_clPoint.Z;
                else
                    dZ = this[i].m_dZinterpoliert;

                csText = string.Format( clIO_CultureInfo,"{0,-15}  {1, 24:G18}  {2, 24:G18}  {3, 24:G18}",
                                                  this[i].m_csPunktnr, this[i].m_clPoint.X, this[i].m_clPoint.Y, dZ);
                dFile.WriteLine( csText);
                }

            dFile.Close();

            return true;
        }

        /// <summary>
        /// Writes the interpolated height, or the text *undef* when it is at or above
        /// dNotInterpoliert. Here the marker acts as an upper bound, whereas Extrema and
        /// ExtremaNeigung test for equality with it.
        /// </summary>
        public bool Save( double dNotInterpoliert, System.Globalization.CultureInfo  clIO_CultureInfo)
        {
            string  csText;
            int     nPktNr = 0;

            System.IO.StreamWriter  dFile = new System.IO.StreamWriter( m_csFileName);

            if( dFile == null)
                    return false;

            for( int i = 0; i < this.Count; i++)
                {
                if( !this[i].m_bOrgPkt)
                    {
                    nPktNr++;
                    this[i].m_csPunktnr = "P_" + nPktNr.ToString();
                    }

                if( this[i].m_dZinterpoliert >= dNotInterpoliert)
                    csText = string.Format( clIO_CultureInfo, "{0,-15}  {1, 24:G18}  {2, 24:G18}  *undef*",
                                                  this[i].m_csPunktnr, this[i].m_clPoint.X, this[i].m_clPoint.Y);
                else
                    csText = string.Format( clIO_CultureInfo, "{0,-15}  {1, 24:G18}  {2, 24:G18}  {3, 24:G18}",
                                                  this[i].m_csPunktnr, this[i].m_clPoint.X, this[i].m_clPoint.Y, this[i].m_dZinterpoliert);

                dFile.WriteLine( csText);
                }

            dFile.Close();

            return true;
        }

        /// <summary>
        /// These overloads store the given path in m_csFileName first, so it remains set after the
        /// call even if loading or saving fails.
        /// </summary>
        public bool LoadFile( string csFilename, System.Globalization.CultureInfo  clIO_CultureInfo)
        {
            m_csFileName = csFilename;
            return LoadFile( clIO_CultureInfo);
        }

        bool Save( string csFilename, System.Globalization.CultureInfo  clIO_CultureInfo)
        {
            m_csFileName = csFilename;
            return Save( clIO_CultureInfo);
        }

        public bool Save( string csFilename, bool bOrg, System.Globalization.CultureInfo  clIO_CultureInfo)
        {
            m_csFileName = csFilename;
            return Save( bOrg, clIO_CultureInfo);
        }

        public bool Save( string csFilename, double dNotInterpoliert, System.Globalization.CultureInfo  clIO_CultureInfo)
        {
            m_csFileName = csFilename;
            return Save( dNotInterpoliert, clIO_CultureInfo);
        }

        /// <summary>
        /// Shows a modal open dialog preselected with m_csFileName; only OK updates the name, and
        /// the chosen file must exist.
        /// </summary>
        public bool DlgQueryInputFileName( string  csTitle, string   csDefaultExt, string csFilter, string csInitialDirectory)
        {
            // input file dialog box
            System.Windows.Forms.OpenFileDialog clInputFile = new System.Windows.Forms.OpenFileDialog();

            clInputFile.Title = csTitle;
            clInputFile.Multiselect = false;
            clInputFile.AddExtension = true;
            clInputFile.DefaultExt = csDefaultExt;
            clInputFile.Filter = csFilter;
            clInputFile.InitialDirectory = csInitialDirectory;
            clInputFile.CheckFileExists = true;
            clInputFile.FileName = m_csFileName;

            if( clInputFile.ShowDialog() != DialogResult.OK)
                    return false;

            m_csFileName = clInputFile.FileName;
            return true;
        }

        /// <summary>
        /// Save dialog: CheckFileExists is off so a new file name can be chosen; only OK updates
        /// m_csFileName.
        /// </summary>
        public bool DlgQueryOutputFileName( string csTitle, string csDefaultExt, string csFilter, string  csInitialDirectory)
        {
            // output file dialog box
            System.Windows.Forms.SaveFileDialog clOutputFile = new System.Windows.Forms.SaveFileDialog();

            clOutputFile.Title = csTitle;
            clOutputFile.CheckFileExists = false;
            clOutputFile.AddExtension = true;
            clOutputFile.DefaultExt = csDefaultExt;
            clOutputFile.Filter = csFilter;
            clOutputFile.InitialDirectory = csInitialDirectory;
            clOutputFile.FileName = m_csFileName;

            if( clOutputFile.ShowDialog() != DialogResult.OK)
                    return false;

            m_csFileName = clOutputFile.FileName;
            return true;
        }

        /// <summary>
        /// Finds the first vertex at the given point in plan, i.e. the first whose 2D distance
        /// PARMZERO accepts. Returns the plan length along the polyline up to that vertex and the
        /// Richtungswinkel from it to the next vertex; for the last vertex, the direction of the
        /// final segment is used. Returns false when the list is empty or nothing matches; a single
        /// matching vertex gives true with both outputs 0.
        /// </summary>
        public bool GetSchnittDaten( Point3D clPunkt, out double dLaengeRet, out double dRichtungRet)
        {
            dLaengeRet = dRichtungRet = 0.0;
            if( Count <= 0)
                return false;

            int  nVon;
            int  n;
            double  dL = 0.0;
            double  d = clPunkt.Distance2D( this[0].m_clPoint);

            if( aldenor.TG.CLgtcTG.PARMZERO( d))
                {
                if( Count ==1)
                    return true;

                nVon = 0;
                }

            else
                {
                nVon = -1;
                for( n = 1; n < Count; n++)
                    {
                    d = this[n-1].m_clPoint.Distance2D( this[n].m_clPoint);
                    dL += d;
                    d = clPunkt.Distance2D( this[n].m_clPoint);

                    if( aldenor.TG.CLgtcTG.PARMZERO( d))
                        {
                        nVon = n;
                        break;
                        }
                    }
                }

            if( nVon == -1)
                return false;

            if( nVon == (Count - 1))
                nVon--;

            n = nVon + 1;

            dLaengeRet = dL;
            dRichtungRet = aldenorGeo.Richtungswinkel( this[nVon].m_clPoint, this[n].m_clPoint);
            return true;
        }

        /// <summary>
        /// Same search without a direction: plan length from the start to the first matching
        /// vertex, or −1 when the list is empty or nothing matches.
        /// </summary>
        public double SchnittLaengeBis( Point3D clPunkt)
        {
            if( Count <= 0)
                return -1.0;

            int  n;
            double  dL = 0.0;
            double  d = clPunkt.Distance2D( this[0].m_clPoint);

            if( aldenor.TG.CLgtcTG.PARMZERO( d))
                return dL;

            for( n = 1; n < Count; n++)
                {
                d = this[n-1].m_clPoint.Distance2D( this[n].m_clPoint);
                dL += d;
                d = clPunkt.Distance2D( this[n].m_clPoint);

                if( aldenor.TG.CLgtcTG.PARMZERO( d))
                    return dL;
                }

            return -1.0;
        }

        /// <summary>
        /// Matches by point number with CompareTo returning 0, and returns the plan length to the
        /// first match or −1.
        /// </summary>
        public double  SchnittLaengeBis( string csPktNr)
        {
            if( Count <= 0)
                return -1.0;

            int  n;
            double  dL = 0.0;

            if( csPktNr.CompareTo( this[0].m_csPunktnr) == 0)
                return dL;

            double  d;

            for( n = 1; n < Count; n++)
                {
                d = this[n-1].m_clPoint.Distance2D( this[n].m_clPoint);
                dL += d;

                if( csPktNr.CompareTo( this[n].m_csPunktnr) == 0)
                    return dL;
                }

            return -1.0;
        }

        /// <summary>
        /// Plan length up to vertex lBisIndex. Indices past the end stop at the last vertex; 0 or a
        /// negative index gives 0.
        /// </summary>
        public double  SchnittLaengeBis( int lBisIndex)
        {
            double  dL = 0.0;

            if( (Count <= 1) || (lBisIndex == 0))
                    return dL;

            double  d;

            for( int n = 1; n <= lBisIndex; n++)
                {
                if( n >= Count)
                        break;

                d = this[n-1].m_clPoint.Distance2D( this[n].m_clPoint);
                dL += d;
                }

            return dL;
        }

        /// <summary>
        /// Sum of plan distances between neighbours; 0 for fewer than two points.
        /// </summary>
        public double GesamtLaenge()
        {
            double  dL = 0.0;

            if( Count <= 1)
                    return dL;

            double  d;

            for( int n = 1; n < Count; n++)
                {
                d = this[n-1].m_clPoint.Distance2D( this[n].m_clPoint);
                dL += d;
                }

            return dL;
        }

        /// <summary>
        /// Range of interpolated heights, skipping those equal to dNotInterpoliert; both results
        /// stay 0 when no point qualifies.
        /// </summary>
        public void Extrema( out double dZmin, out double dZmax, double dNotInterpoliert)
        {
            int     i;
            bool    bInit = true;
            dZmin = dZmax = 0.0;

            if( Count <= 0)
                    return;

            for( i = 0; i < Count; i++)
                {
                if( this[i].m_dZinterpoliert != dNotInterpoliert)
                    {
                    if( bInit)
                        {
                        dZmin = this[i].m_dZinterpoliert;
                        dZmax = this[i].m_dZinterpoliert;
                        bInit = false;
                        }

                    else
                        {
                        dZmin = Math.Min( dZmin, this[i].m_dZinterpoliert);
                        dZmax = Math.Max( dZmax, this[i].m_dZinterpoliert);
                        }
                    }
                }
        }

        /// <summary>
        /// The X and Y ranges cover all points, but the Z range covers only interpolated heights
        /// that differ from the marker. With no such height, Z stays at Double.MaxValue and
        /// Double.MinValue.
        /// </summary>
        public void Extrema( out Point3D  clPktMin, out Point3D clPktMax, double dNotInterpoliert)
        {
            int     i;

            clPktMin = new Point3D( Double.MaxValue, Double.MaxValue, Double.MaxValue);
            clPktMax = new Point3D( Double.MinValue, Double.MinValue, Double.MinValue);

            if( Count <= 0)
                return;

            for( i = 0; i < Count; i++)
                {
                clPktMin.X = Math.Min( clPktMin.X, this[i].m_clPoint.X);
                clPktMin.Y = Math.Min( clPktMin.Y, this[i].m_clPoint.Y);

                clPktMax.X = Math.Max( clPktMax.X, this[i].m_clPoint.X);
                clPktMax.Y = Math.Max( clPktMax.Y, this[i].m_clPoint.Y);

                if( this[i].m_dZinterpoliert != dNotInterpoliert)
                    {
                    clPktMin.Z = Math.Min( clPktMin.Z, this[i].m_dZinterpoliert);
                    clPktMax.Z = Math.Max( clPktMax.Z, this[i].m_dZinterpoliert);
                    }
                }
        }

        /// <summary>
        /// Slope in percent between neighbours: height difference over plan distance times 100,
        /// e.g. a rise of 0.5 over 20 gives 2.5. Pairs with a marker height or zero plan distance
        /// are skipped, and both results stay 0 if no pair qualifies.
        /// </summary>
        public void ExtremaNeigung( out double dHmin, out double dHmax, double dNotInterpoliert)
        {
            int     i;
            double  dDist, dH;
            bool    bInit = true;
            dHmin = dHmax = 0.0;

            if( Count <= 1)
                return;

            for (i = 0; i < Count - 1; i++)
                {
                if( this[i].m_dZinterpoliert == dNotInterpoliert)
                        continue;

                if( this[i + 1].m_dZinterpoliert == dNotInterpoliert)
                        continue;

                dDist = this[i].m_clPoint.Distance2D( this[i+1].m_clPoint);
                if( dDist <= 0.0)
                        continue;

                dH = (this[i + 1].m_dZinterpoliert - this[i].m_dZinterpoliert)/dDist;
                dH *= 100.0;

                if( bInit)
                    {
                    dHmin = dH;
                    dHmax = dH;
                    bInit = false;
                    }

                else
                    {
                    dHmin = Math.Min( dHmin, dH);
                    dHmax = Math.Max( dHmax, dH);
                    }
                }

        }

        /// <summary>
        /// Densifies each segment with points every dStep along the straight line from its start.
        /// It uses plan distance when b2D is set, so Z rises in proportion to plan distance, and 3D
        /// distance otherwise. n = floor(dist/dStep), reduced by one when dist is an exact
        /// multiple, so no point lands on the end vertex: a length of 10 with step 3 gives points
        /// at 3, 6 and 9, and 9 gives 3 and 6. New points are numbered EX_1, EX_2, … across the
        /// whole list.
        /// </summary>
        public bool Extend( double dStep, bool b2D)
        {
            if( Count < 2)
                    return true;

            int      iVon, iBis;
            int      j;
            double   dx, dy, dz;
            aldenorPointCut3D   dPkt;
            double   dDist;
            int      nIndex;
            int      n;

            nIndex = 0;
            iVon = 0;
            j = 0;

            for( iBis = iVon + 1; iBis < Count; iBis++)
                {
                dx = this[iBis].m_clPoint.X - this[iVon].m_clPoint.X;
                dy = this[iBis].m_clPoint.Y - this[iVon].m_clPoint.Y;
                dz = this[iBis].m_clPoint.Z - this[iVon].m_clPoint.Z;

                if( b2D)
                    dDist = Math.Sqrt( dx*dx + dy*dy);
                else
                    dDist = Math.Sqrt( dx*dx + dy*dy + dz*dz);

                dx = dx*dStep/dDist;
                dy = dy*dStep/dDist;
                dz = dz*dStep/dDist;

                n = (int)(dDist / dStep);
                if( (n*dStep) >= dDist)
                        n--;

                for( j = 1; j <= n; j++)
                    {
                    nIndex++;

                    // Each new point copies the point inserted just before it (or the segment
                    // start) and adds the step vector once more.
                    dPkt = new aldenorPointCut3D( this[iVon+j-1].m_clPoint, 0.0, true);
                    dPkt.m_clPoint.X += dx;
                    dPkt.m_clPoint.Y += dy;
                    dPkt.m_clPoint.Z += dz;
                    dPkt.m_csPunktnr = "EX_" + nIndex.ToString();
                    dPkt.m_bOrgPkt = true;

                    // Inserting before the end vertex and advancing iBis keeps iBis on the
                    // original end vertex, which then becomes the next segment start.
                    Insert( iBis, dPkt);
                    iBis++;
                    }
                    
                iVon = iBis;
                }

            return true;
        }

        /// <summary>
        /// Takes each run between consecutive points flagged original; the first point always
        /// starts a run. It sets the Z of every point inside the run by linear interpolation over
        /// plan distance, measured straight from the run's start point, not along the polyline. If
        /// start and end coincide in plan, the inner points take the start Z.
        /// </summary>
        public bool IntpolExtentsOrgZ()
        {
            double  dx, dy, dz;
            double  dDist, dd;

            int     iVon, iBis;
            int     i;

            iBis = -1;
            iVon = -1;
            i = 0;

            while( i <= Count)  
                {
                iVon = i;
                // Count + 1 means no later original point exists, which ends the outer loop.
                i = Count + 1;

                for( int n = iVon + 1; n < Count; n++)
                    {
                    if( this[n].m_bOrgPkt)
                        {
                        i = n;
                        break;
                        }
                    }

                if( i > Count)
                        break;

                iBis = i;
                dx = this[iBis].m_clPoint.X - this[iVon].m_clPoint.X;
                dy = this[iBis].m_clPoint.Y - this[iVon].m_clPoint.Y;
                dz = this[iBis].m_clPoint.Z - this[iVon].m_clPoint.Z;

                dDist = Math.Sqrt( dx*dx + dy*dy);

                for( int n = iVon + 1; n < iBis; n++)
                    {
                    dx = this[n].m_clPoint.X - this[iVon].m_clPoint.X;
                    dy = this[n].m_clPoint.Y - this[iVon].m_clPoint.Y;

                    dd = Math.Sqrt( dx*dx + dy*dy);
                    this[n].m_clPoint.Z = this[iVon].m_clPoint.Z;

                    if( dDist != 0.0)
                        this[n].m_clPoint.Z += (dz/dDist)*dd;
                    }
                }

            return true;
        }

        /// <summary>
        /// Copies each stored Z into the interpolated height, so the methods that read interpolated
        /// heights see the stored ones.
        /// </summary>
        public bool SetIntpolAsZ()
        {
            for( int n = 0; n < Count; n++)
                this[n].m_dZinterpoliert = this[n].m_clPoint.Z;

            return true;
        }
    }
}
