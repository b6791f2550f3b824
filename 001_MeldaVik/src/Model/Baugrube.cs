/*
 * Aggregates a pit's layer names, geometry, info and volumes, which are all created together. The
 * layer names depend on Name.
 */
using MeldaVik.Interfaces;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Model
{
    public class Baugrube : IBaugrube
    {
        public Baugrube()
        {
            // Name is not set yet at this point. SetDefaultLayers rebuilds the layer names once a
            // name exists.
            Layers = new BaugrubeLayers(Name);
            Geometry = new BaugrubeGeometry();
            Info = new BaugrubeInfo();
            Volumes = new BaugrubeVolumes();
        }

        public string Name { get; set; }

        public bool Estimated { get; set; }

        public BaugrubeLayers Layers { get; private set; }

        public BaugrubeGeometry Geometry { get; set; }

        public BaugrubeInfo Info { get; }

        public BaugrubeVolumes Volumes { get; }

        public void SetDefaultLayers()
        {
            // Without a name, a timestamp in yyyy-MM-dd_HH-mm_ss form becomes the name before the
            // layer names are derived.
            if (string.IsNullOrEmpty(Name))
                Name = $"{System.DateTime.Now:yyyy-MM-dd_HH-mm_ss}";

            Layers = new BaugrubeLayers(Name);
        }
    }
}
