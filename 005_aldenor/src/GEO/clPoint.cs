/*
 * Pairs a Point3D with a label string, a numeric attribute and an integer flag, and supplies a
 * comparer that orders such records by the attribute alone.
 */
using System;
using System.Collections.Generic;

namespace aldenor.GEO;

public class aldenorPointAttr
{
    public String  m_csPunktnr   = "";
    public Point3D m_clPoint     = new Point3D();
    public Double  m_dAttribut   = 0.0;
    public Int32   m_nFlag       = 0;

    public aldenorPointAttr(){}
    public aldenorPointAttr(Point3D clPoint)
    {
        m_clPoint = new Point3D(clPoint);
    } //public aldenorPointAttr(Point3D clPoint)
    public aldenorPointAttr(Point3D clPoint, Double dAttribut)
    {
        m_clPoint    = new Point3D(clPoint);
        m_dAttribut  = dAttribut;
    } //public aldenorPointAttr(Point3D clPoint, Double dAttribut)
    /// <summary>
    /// Builds a new Point3D from the source rather than sharing its reference.
    /// </summary>
    public aldenorPointAttr(aldenorPointAttr clPoint)
    {
        m_csPunktnr     = clPoint.m_csPunktnr;
        m_clPoint       = new Point3D(clPoint.m_clPoint);
        m_dAttribut     = clPoint.m_dAttribut;
        m_nFlag         = clPoint.m_nFlag;
    } //public aldenorPointAttr(aldenorPointAttr clPoint)

} //public class aldenorPointAttr
public class CL_aldenorPointAttr_Comparer : IComparer<aldenorPointAttr>
{
    /// <summary>
    /// Only the attributes are compared, so records with equal attributes give 0 whatever their
    /// labels, points or flags; a NaN attribute fails both tests and also gives 0.
    /// </summary>
    public Int32 Compare(aldenorPointAttr clPoint1, aldenorPointAttr clPoint2)
    {
        if (clPoint1.m_dAttribut < clPoint2.m_dAttribut)
        {
            return -1;
        }
        if (clPoint1.m_dAttribut > clPoint2.m_dAttribut)
        {
            return 1;
        }

        return 0;
    }
}
