/*
 * Derives every layer name of a pit from one name. Terrain layers get a "_DGM_" prefix and a
 * suffix; the others get only a suffix.
 */
namespace MeldaVik.Model
{
    public class BaugrubeLayers
    {
        public string Temp;
        public string Model;
        public string DGMOben;
        public string DGMHumus;
        public string DGMUnten;
        public string DGMForm;
        public string Boeschung;
        public string Bemassung;

        #region Constructors

        public BaugrubeLayers(string name)
        {
            // For the name "Pit1" this yields "Pit1_Temp", "Pit1_Modell", "_DGM_Pit1_Oben" and so
            // on. The DGM names carry the same "_DGM_" prefix that DgmLayers strips.
            Temp      = name + "_Temp";
            Model     = name + "_Modell";
            DGMOben   = "_DGM_" + name + "_Oben";
            DGMHumus  = "_DGM_" + name + "_Humus";
            DGMUnten  = "_DGM_" + name + "_Unten";
            DGMForm   = "_DGM_" + name + "_Form";
            Boeschung = name + "_Boeschung";
            Bemassung = name + "_Bemassung";
        }

        #endregion Constructors
    }
}
