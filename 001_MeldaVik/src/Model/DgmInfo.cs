/*
 * Carries the settings of a terrain model: its name, layers, display options, gradient coloring by
 * elevation, and the specifications for input and border figures. Naming and layer setup depend on
 * order. Name must be set before SetDefaultLayers or SetDefaultContourLinesLayer, because both do
 * nothing while no name exists.
 */
using MeldaVik.Utilities;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;

#nullable enable
namespace MeldaVik.Model
{
    public class DgmInfo
    {
        private string? _name;

        public double ScaleFactor = 1.0;

        public vdSelection? Selection;
        public vdFigure? BorderEdge;

        public DgmLayers Layers;

        public bool ShowBreakingEdge;
        public bool ShowBorderEdge;

        public Color MeshColor;

        public bool ShowGradientColor;
        public IEnumerable<GradientLayer>? GradientLayers;

        public bool ShowPoints;
        public string? PointPath;

        public TypeSpecification BorderEdgeSpec;
        public TypeSpecification DgmInputObjects;

        public DgmInfo()
        {
            BorderEdgeSpec = Specifications.Instance.LineObjects;
            DgmInputObjects = Specifications.Instance.DgmInputObjects;
            Layers = new DgmLayers();
        }

        public string? Name
        {
            get => _name;
            // An empty or null value is replaced by a timestamp, so after any assignment the name
            // is never empty.
            set => _name =
                string.IsNullOrEmpty(value)
                    ? $"{System.DateTime.Now:yyyy-MM-dd_HH-mm_ss}"
                    : value;
        }

        public void SetDefaultLayers()
        {
            if (string.IsNullOrEmpty(_name))
            {
                return;
            }

            Layers = new DgmLayers(_name!);
        }

        public void SetDefaultContourLinesLayer()
        {
            if (string.IsNullOrEmpty(_name))
            {
                return;
            }

            Layers.SetDefaultContourLinesLayer(_name!);
        }

        public void SetGradientLayers(ElevatedGradientColors elevatedGradientColors)
        {
            GradientLayers = new List<GradientLayer>();

            // Needs at least two evenly spaced elevations, and each layer spans one step below its
            // key. For example, elevations 100, 105 and 110 give a step of 5 and the layers
            // 95–100, 100–105 and 105–110.
            var step = elevatedGradientColors.Elevations[1] - elevatedGradientColors.Elevations[0];
            var elevations = elevatedGradientColors.Elevations;
            for (var index = 0; index < elevatedGradientColors.Count; index++)
            {
                var key = elevations[index];
                var color = elevatedGradientColors[key];
                // Each layer instance is created once at this call, so enumerating the lazily
                // appended sequence again returns the same objects.
                GradientLayers =
                    GradientLayers.Append(new GradientLayer(key - step, key, color));
            }
        }

        public void MoveGradientLayers(double offset)
        {
            if (GradientLayers == null)
                return;
            // Shifts the shared layer objects in place. For example, an offset of 2 turns 95–100
            // into 97–102 for every holder of the sequence.
            foreach (GradientLayer gradientLayer in GradientLayers)
            {
                gradientLayer.From += offset;
                gradientLayer.To += offset;
            }
        }
    }
}
