/*
 * Declares the enumerations the geo code uses to name angle units, evaluated deformation and
 * terrain quantities, meridian transform directions, reference ellipsoids and datums. Every member
 * carries an explicit integer value, so code that stores or exchanges these numbers keeps its
 * meaning only while the values stay fixed. None of the types holds state or logic.
 */
using System;
using System.Runtime.CompilerServices;

namespace aldenor.GEO
{
    public enum eAldenorUnitAngle
    {
        /// <summary>
        /// Radian is 0, so a field of this type that was never assigned reads as Radian.
        /// </summary>
        Radian = 0,
        Degree = 1,
        Grad = 2
    }

    /// <summary>
    /// Values run without gaps from 0 to 38 and then jump to 100 and 101, so an array indexed by
    /// these values must not be sized from the count of members.
    /// </summary>
    public enum eAldenorBWG
    {
        SENKUNG = 0,
        VERSCHIEBUNG_R = 1,
        VERSCHIEBUNG_H = 2,
        VERSCHIEBUNG_RH = 3,
        VERSCHIEBUNG_PHI = 4,
        VERSCHIEBUNG_PHI100 = 5,
        EPSILON_RR = 6,
        EPSILON_HH = 7,
        EPSILON_PHI = 8,
        EPSILON_PHI100 = 9,
        EPSILON_E1 = 10,
        EPSILON_E2 = 11,
        EPSILON_MAX = 12,
        SCHIEFLAGE = 13,
        SCHIEFLAGE_PHI = 14,
        SCHIEFLAGE_PHI100 = 15,

        // Zusätzlicher Verschiebungswert (aus 3D-Messungsteilmodell
        VERSCHIEBUNG_RZ = 16,
        VERSCHIEBUNG_HZ = 17,
        VERSCHIEBUNG_PZ = 18,
        EPSILON_E1E2 = 19,

        // Prinzipalkrümmungen kR, kPHI, kE1, kE2

        KRUEMMUNG_R = 20,
        KRUEMMUNG_H = 21,
        KRUEMMUNG_PHI = 22,
        KRUEMMUNG_PHI100 = 23,

        KR_RADIUS_R = 24,
        KR_RADIUS_H = 25,
        KR_RADIUS_PHI = 26,
        KR_RADIUS_PHI100 = 27,
        KR_RADIUS_E1 = 28,
        KR_RADIUS_E2 = 29,

        // gelaendemodell
        GELAENDE = 30,
        GELAENDE_NEIGUNG = 31,
        GELAENDE_NEU = 32,

        // Ellipsenelemente
        ELLIPS_2DXY = 33,
        ELLIPS_KRUEMMUNG = 34,
        ELLIPS_KR_RADIUS = 35,

        // Werte, die ggf. aus anderen bestimmt werden können
        VERSCHIEBUNG_RH_SGL = 36,    // resultierende Verschiebung
        STAUCHUNG = 37,

        // Verschiebungswert im Geländemodell in der Version Geocad8.
        GELAENDE_GEOCAD = 38,

        // Uebergabe per Arcview-Export
        DMTArcView = 100,

        // Spezialauswertungen: 
        Abbauzeitdiagramm = 101
    }

    /// <summary>
    /// No member has the value 0, so default(eAldenorTransform) or a field that was never assigned
    /// matches neither direction.
    /// </summary>
    public enum eAldenorTransform
    {
        Meridian2To3 = 1,
        Meridian3To2 = 2
    }

    public enum eEARTH_ELLIPSOIDS
    {
        Unknown = 0,
        Perfect_Sphere = 1,
        Airy = 2,
        Austrailian_National = 3,
        Bessell_1841 = 4,
        /// <summary>
        /// DHDN_3_DEG shares the value 4 with Bessell_1841, so the two cannot be told apart at run
        /// time, and a switch cannot list both as separate cases.
        /// </summary>
        DHDN_3_DEG = Bessell_1841,
        Bessel_1841_Nambia = 5,
        Clarke_1866 = 6,
        Clarke_1880 = 7,
        Everest = 8,
        Fischer_1960_Mercury = 9,
        Fischer_1968 = 10,
        GRS_1967 = 11,
        GRS_1980 = 12,
        Helmert_1906 = 13,
        Hough = 14,
        International = 15,
        Krassovsky = 16,
        Modified_Airy = 17,
        Modified_Everest = 18,
        Modified_Fischer_1960 = 19,
        South_American_1969 = 20,
        Topex_Poseidon_Pathfinder_ITRF = 21,
        WGS_60 = 22,
        WGS_66 = 23,
        WGS_72 = 24,
        WGS_84 = 25,
        Custom = 26
    }

    /// <summary>
    /// The members are declared out of numeric order and leave 0 unnamed, so default(EARTH_DATUMS)
    /// is not a named datum.
    /// </summary>
    public enum EARTH_DATUMS
    {
        NAD_27 = 6,  //kansas,texas
        Tokyo = 4    //japan
    }
}
