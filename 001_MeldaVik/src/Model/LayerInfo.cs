/*
 * Wraps a VectorDraw layer so its name, visibility, freeze and lock state, pen color, line type
 * and line weight can be read and changed through ILayerInfo. Every getter reads straight from the
 * wrapped layer, so nothing is cached here. Each setter except Name returns early when the new
 * value equals the current one. Otherwise it writes the value and calls UpdateLayer, which
 * refreshes and redraws the layer.
 */
using MeldaVik.Interfaces;
using System.Windows.Media;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.Constants;
using MeldaVik.Utilities;

namespace MeldaVik.Model
{
    public class LayerInfo : ILayerInfo
    {
        public LayerInfo(vdLayer layer)
        {
            _layer = layer;
        }
        
        public string Name
        {
            get => _layer.Name;
            set => _layer.Name = value;
        }

        public bool On
        {
            get => _layer.On;
            set
            {
                if (value == _layer.On) return;

                _layer.On = value;
                UpdateLayer();
            }
        }

        public bool Frozen
        {
            get => _layer.Frozen;
            set
            {
                if (value == _layer.Frozen) return;

                _layer.Frozen = value;
                UpdateLayer();
            }
        }

        public bool Lock
        {
            get => _layer.Lock;
            set
            {
                if (value == _layer.Lock) return;

                _layer.Lock = value;
                UpdateLayer();
            }
        }

        /// <summary>
        /// The brush is converted to a System.Drawing color. The write is skipped only when both
        /// that color and its alpha already match the pen color; otherwise a new vdColor carrying
        /// the alpha is assigned.
        /// </summary>
        public SolidColorBrush Color
        {
            get => Tools.ConvertToSolidColorBrush(_layer.PenColor.SystemColor, _layer.PenColor.AlphaBlending);
            set
            {
                var colorInInternalFormat = Tools.ConvertToSystemDrawingColor(value);

                if (colorInInternalFormat == _layer.PenColor.SystemColor && colorInInternalFormat.A == _layer.PenColor.AlphaBlending) return;

                _layer.PenColor = new vdColor(colorInInternalFormat, colorInInternalFormat.A);
                UpdateLayer();
            }
        }

        public vdLineType LineType
        {
            get => _layer.LineType;
            set
            {
                if (value == _layer.LineType) return;

                _layer.LineType = value;
                UpdateLayer();
            }
        }

        public VdConstLineWeight LineWeight
        {
            get => _layer.LineWeight;
            set
            {
                if (value == _layer.LineWeight) return;

                _layer.LineWeight = value;
                UpdateLayer();
            }
        }

        private readonly vdLayer _layer;

        /// <summary>
        /// Calls Update and then Invalidate on the layer. The Name setter never calls this, so a
        /// rename alone triggers neither.
        /// </summary>
        private void UpdateLayer()
        {
            _layer.Update();
            _layer.Invalidate();
        }
    }
}
