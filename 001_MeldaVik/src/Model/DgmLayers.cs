/*
 * Derives the layer names of a terrain model from its name. The contour layer is set separately,
 * and Main can be given a "Dyn" prefix.
 */
#nullable enable

namespace MeldaVik.Model
{
    public class DgmLayers
    {
        public string? Main;
        public string? BreakingEdge;
        public string? BorderEdge;
        public string? Points;
        public string? ContourLines;

        public DgmLayers()
        {
        }

        public DgmLayers(string dgmName)
        {
            // Strips a leading "_DGM_" so that "_DGM_Site" and "Site" both give Main "_DGM_Site"
            // instead of a doubled prefix.
            dgmName = dgmName.StartsWith("_DGM_") ? dgmName[5..] : dgmName;
            Main = $"_DGM_{dgmName}";
            BreakingEdge = $"_DGMBRK_{dgmName}";
            BorderEdge = $"_DGMRND_{dgmName}";
            Points = $"_DGMPKT_{dgmName}";
        }

        public void SetDefaultContourLinesLayer(string dgmName)
        {
            dgmName = dgmName.StartsWith("_DGM_") ? dgmName[5..] : dgmName;
            ContourLines = $"_DGMISO_{dgmName}";
        }

        public void SetDynDGMLayer()
        {
            // Adds the prefix again on every call.
            Main = $"Dyn{Main}";
        }
    }
}
