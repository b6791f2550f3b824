namespace aldenor.GEO
{
    /// <summary>
    /// PointCut with Code
    /// </summary>
    public class aldenorPointCut3D
    {
        /// <summary>
        /// NameProperty
        /// </summary>
        public string m_csPunktnr;

        /// <summary>
        /// Point on LineCut
        /// </summary>
        public Point3D m_clPoint;

        /// <summary>
        /// interpolierte Hoehenkordinate (Zinterpoliert)
        /// </summary>
        public double m_dZinterpoliert;

        /// <summary>
        /// Original Punkt des Linienschnittes
        /// </summary>
        public bool m_bOrgPkt;

        /// <summary>
        /// Defaultkonstruktor
        /// </summary>
        public aldenorPointCut3D()
        {
            m_csPunktnr = "";
            m_clPoint = new Point3D();
            m_dZinterpoliert = 0.0D;
            m_bOrgPkt = false;
        }

        /// <summary>
        /// Parameterkonstruktor
        /// </summary>
        /// <param name="clPoint"></param>
        public aldenorPointCut3D(Point3D clPoint)
        {
            m_csPunktnr = "";
            // The constructors store a copy of the given point, so later changes to the caller's
            // point do not affect this object.
            m_clPoint = new Point3D(clPoint);
            m_dZinterpoliert = 0.0D;
            m_bOrgPkt = false;
        }

        /// <summary>
        /// Parameterkonstruktor
        /// </summary>
        /// <param name="clPoint"></param>
        /// <param name="bOrg"></param>
        public aldenorPointCut3D(Point3D clPoint, bool bOrg)
        {
            m_csPunktnr = "";
            m_clPoint = new Point3D(clPoint);
            m_dZinterpoliert = 0.0D;
            m_bOrgPkt = bOrg;
        }


        /// <summary>
        /// Parameterkonstruktor
        /// </summary>
        /// <param name="clPoint"></param>
        /// <param name="dZinterpoliert"></param>
        /// <param name="bOrg"></param>
        public aldenorPointCut3D(Point3D clPoint, double dZinterpoliert, bool bOrg)
        {
            m_csPunktnr = "";
            m_clPoint = new Point3D(clPoint);
            m_dZinterpoliert = dZinterpoliert;
            m_bOrgPkt = bOrg;
        }

        /// <summary>
        /// Kopieren einer PointCut
        /// </summary>
        /// 
        /// <returns>
        /// Kopie der PointCut
        /// </returns>
        public aldenorPointCut3D Clone()
        {
            // The point is copied deeply. The string is shared, which is harmless since strings
            // cannot be changed.
            var clResult = new aldenorPointCut3D()
            {
                m_csPunktnr = m_csPunktnr,
                m_clPoint = new Point3D(m_clPoint),
                m_dZinterpoliert = m_dZinterpoliert,
                m_bOrgPkt = m_bOrgPkt
            };

            return clResult;
        }
    }

}
