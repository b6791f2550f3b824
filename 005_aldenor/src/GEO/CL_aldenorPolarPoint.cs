/*
 * Holds one position as two angles in degrees and a height in meters, written and read by the
 * CL_aldenorEarth conversion methods.
 */
namespace aldenor.GEO;

public class CL_aldenorPolarPoint {
    public double    m_dUpDownAngleInDegrees;
    public double    m_dLeftRightAngleInDegrees;
    public double    m_dDistanceFromSurfaceInMeters;
    
    public CL_aldenorPolarPoint() {
        m_dUpDownAngleInDegrees           = 0.0;
        m_dLeftRightAngleInDegrees        = 0.0;
        m_dDistanceFromSurfaceInMeters    = 0.0;
    }
} // class CL_aldenorPolarPoint
