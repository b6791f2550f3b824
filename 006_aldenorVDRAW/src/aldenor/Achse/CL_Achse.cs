using System;



namespace aldenor.Achse
{
    /// <summary>
    /// Verwaltet die Aktserver-Achsen
    /// </summary>
    public enum eAchsAusrichtung
    {
        /// <summary>
        /// Alignment has no Unknown member, so zero is not a named value here.
        /// </summary>
        Vertikal = 1,
        Horizontal = 2,
        Hochwert = Vertikal
    }

    /// <summary>
    /// Richtung einer Achse
    /// </summary>
    public enum eAchsRichtung
    {
        Unknown = 0,
        Vertikal = 1,
        Horizontal = 2
    }

    /// <summary>
    /// Datumswert(DateTime)=1 oder normaler Zahlenwert(double)=2
    /// </summary>
    public enum eAchsTyp
    {
        /// <summary>
        /// Zero is Unknown, so a default-initialised field means the type has not been set.
        /// </summary>
        Unknown = 0,
        Date = 1,
        Value = 2,
        eLinear = Value, WERTE = Value, AT_XZ = Value
    }

    /// <summary>
    /// Versionskennung der Achsobjekte
    /// </summary>
    public enum eAchsVersion
    {
        VERSION_0,
        VERSION_1
    }

    /// <summary>
    /// Ticks-Interval
    /// </summary>
    public enum eTicksEvery
    {
        /// <summary>
        /// Zero is Day, so a default-initialised value means daily ticks.
        /// </summary>
        Day = 0,
        Month = 1,
        Year = 2
    }
}
