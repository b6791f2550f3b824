/*
 * Data holders for the Volumen module: area and volume results, default layer names and display
 * settings.
 */
namespace MeldaVik.Model;

public class VolumenInfo
{
    public double Area { get; set; }

    public double ExArea { get; set; }

    public double ExArea1 { get; set; }

    public double ExArea2 { get; set; }

    public double EmArea { get; set; }

    public double EmArea1 { get; set; }

    public double EmArea2 { get; set; }

    public double Excavation { get; set; }

    public double Embankment { get; set; }
}

public class VolumenLayers
{
    /// <summary>
    /// The default layer names are plain fields, so each instance can be given other names.
    /// </summary>
    public string Exacavation = "Abtrag";
    public string Embankment = "Auftrag";
    public string Grid = "Gitter";
    public string TempDgm = "_DGM_Temp";
    public string Main = "VolumenAssistent";
}

public class VolumenSettings
{
    /// <summary>
    /// ExEmDiff and RasterActive default to true; ResWidth and ResHeight default to 10 and
    /// TextHeight to 0.5.
    /// </summary>
    public bool? ExEmDiff { get; set; } = true;

    public bool RasterActive { get; set; } = true;

    public double ResWidth { get; set; } = 10;

    public double ResHeight { get; set; } = 10;

    public double TextHeight { get; set; } = 0.5;
}
