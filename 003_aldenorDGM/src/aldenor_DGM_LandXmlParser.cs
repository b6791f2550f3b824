using System.Collections.Generic;
using System.Xml ;


namespace aldenor.DGM {

    internal class LandXmlParser {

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
            // With the resolver set to null, external entities and DTDs referenced by the file are
            // not fetched.
            document.XmlResolver = null ;
            document.Load(csFilename);

            XmlNodeList list = document.GetElementsByTagName("Surface");

            for (int i = 0; i < list.Count; i++) {
                string name ;
                try {
                    name = list[i].Attributes["name"].Value;
                    az_list.Add(name) ; 
                } catch {
                    name = null ;
                }
            }
            return(az_list) ; 
        }











    }//..end of LandXmlParser








    internal class LandPoint {

        private double X ;
        private double Y ;
        private double Z ;
        private int Id ;

        public LandPoint(double x, double y, double z, int id) {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.Id = id;
        }
    }// class LandPoint


    internal class LandFace {

        private int Point1 ;
        private int Point2 ;
        private int Point3 ;
        private int Point4 ;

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
