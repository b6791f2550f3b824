/*
 * Reads LandXML surface data. Load_ListOfSurfaces returns the names of Surface elements that have
 * a name attribute, in document order. Load_Surface takes an index into that same list and fills
 * landPoints and landFaces with the points and faces of the chosen surface. External resolution is
 * switched off on both documents through XmlResolver = null. Parse errors in point or face text
 * are not caught and reach the caller.
 */
using System.Collections.Generic;
using System.Xml ;


namespace aldenor.DGM {

    internal class LandXmlParser {

        /// <summary>
        /// Filled by Load_Surface and cleared again on each call, even when the index then turns
        /// out to be invalid.
        /// </summary>
        public List<LandPoint>          landPoints ;
        public List<LandFace>           landFaces ;


        //...............................................................
        //...............................................................
        public LandXmlParser() {
            landPoints = new List<LandPoint>() ; 
            landFaces = new List<LandFace>() ; 
        }

            //...............................................................
        static public List<string> Load_ListOfSurfaces(string csFilename) {
            List<string>    az_list = new List<string>() ; ; 
            XmlDocument     document = new XmlDocument();
            document.XmlResolver = null ;
            document.Load(csFilename);

            XmlNodeList list = document.GetElementsByTagName("Surface");

            for (int i = 0; i < list.Count; i++) {
                string name ;
                try {
                    // A Surface without a name attribute throws here and is skipped, so the names
                    // stay in line with the filtered list in Load_Surface.
                    name = list[i].Attributes["name"].Value;
                    az_list.Add(name) ; 
                } catch {
                    name = null ;
                }
            }
            return(az_list) ; 
        }

        //...............................................................
        /// <summary>
        /// Reads the points (Pnts/P: id, "northing easting elevation") and faces (Faces/F: three
        /// or four point ids; faces with i="1" are invisible and skipped) of the surface with the
        /// given index into landPoints and landFaces. False if there is no such surface.
        /// </summary>
        public bool Load_Surface(string csFilename, int nSurface) {
            landPoints.Clear() ;
            landFaces.Clear() ;
            XmlDocument     document = new XmlDocument();
            document.XmlResolver = null ;
            document.Load(csFilename);

            // Same list and order as Load_ListOfSurfaces, so the combo index selects the surface.
            List<XmlElement> surfaces = new List<XmlElement>() ;
            foreach (XmlNode node in document.GetElementsByTagName("Surface")) {
                // The same filter as in Load_ListOfSurfaces, so index n refers to the same surface
                // in both methods.
                if (node.Attributes["name"] != null) surfaces.Add((XmlElement)node) ;
            }
            if (nSurface < 0 || nSurface >= surfaces.Count) return(false) ;

            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture ;
            char[] sep = { ' ', '\t', '\r', '\n' } ;
            // GetElementsByTagName searches all descendants of the surface, so every P element
            // under it is read, however deeply nested.
            foreach (XmlElement p in surfaces[nSurface].GetElementsByTagName("P")) {
                string[] v = p.InnerText.Split(sep, System.StringSplitOptions.RemoveEmptyEntries) ;
                if (v.Length < 3) continue ;
                // The text is northing, easting, elevation. Easting becomes X and northing becomes
                // Y, so "5000 300 12" gives X = 300, Y = 5000, Z = 12. A missing or non-numeric id
                // attribute throws.
                landPoints.Add(new LandPoint(double.Parse(v[1], ci), double.Parse(v[0], ci), double.Parse(v[2], ci), int.Parse(p.GetAttribute("id")))) ;
            }
            foreach (XmlElement f in surfaces[nSurface].GetElementsByTagName("F")) {
                if (f.GetAttribute("i") == "1") continue ;
                string[] v = f.InnerText.Split(sep, System.StringSplitOptions.RemoveEmptyEntries) ;
                // Faces with fewer than three ids are skipped, and ids after the fourth are
                // ignored.
                if (v.Length == 3)
                    landFaces.Add(new LandFace(int.Parse(v[0]), int.Parse(v[1]), int.Parse(v[2]))) ;
                else if (v.Length >= 4)
                    landFaces.Add(new LandFace(int.Parse(v[0]), int.Parse(v[1]), int.Parse(v[2]), int.Parse(v[3]))) ;
            }
            return(true) ;
        }











    }//..end of LandXmlParser








    /// <summary>
    /// One surface point as read from a P element, with X as easting, Y as northing, Z as elevation
    /// and the element's id.
    /// </summary>
    internal class LandPoint {

        internal double X ;
        internal double Y ;
        internal double Z ;
        internal int Id ;

        public LandPoint(double x, double y, double z, int id) {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.Id = id;
        }
    }// class LandPoint


    /// <summary>
    /// One face given by the ids of its points. A three-id face keeps Point4 at -1, which sets
    /// triangles apart from four-id faces.
    /// </summary>
    internal class LandFace {

        internal int Point1 ;
        internal int Point2 ;
        internal int Point3 ;
        internal int Point4 = -1 ;

        public LandFace(int p1, int p2, int p3) {
            this.Point1 = p1;
            this.Point2 = p2;
            this.Point3 = p3;
        }

        public LandFace(int p1, int p2, int p3, int p4) {
            this.Point1 = p1;
            this.Point2 = p2;
            this.Point3 = p3;
            this.Point4 = p4;
        }
    } // class LandFace
}//..namespace aldenor.DGM
