/*
 * Wraps a VectorDraw figure so the info panel can read and edit its layer, color, line style,
 * grips and position. Setters write straight to the figure and then call UpdateFigure, so it is
 * recomputed and redrawn. Subclasses override ActualCoordinates to map the position onto the
 * figure's own point, such as a center or an insertion point. The base version only stores a
 * separate point that is not linked to the figure.
 */
using MeldaVik.Interfaces;
using MeldaVik.Utilities;
using System;
using System.Windows.Media;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Model
{
    public class InfoObject : IInfoObject
    {
        private readonly vdFigure _figure;

        public virtual gPoint ActualCoordinates { get; protected set; } = new();

        public InfoObject(vdFigure figure)
        {
            _figure = figure;
        }

        #region Properties

        public string Layer => _figure.Layer.Name;

        public vdHandle Handle => _figure.Handle;

        public EInheritance ColorInheritance
        {
            get => GetColorOption();
            set
            {
                // ByLayer only raises that flag and leaves ByBlock as it was. Own clears both
                // flags, and any other value changes no flag but still updates the figure.
                switch (value)
                {
                    case EInheritance.ByLayer:
                        _figure.PenColor.ByLayer = true;
                        break;
                    case EInheritance.ByBlock:
                        _figure.PenColor.ByLayer = false;
                        _figure.PenColor.ByBlock = true;
                        break;
                    case EInheritance.Own:
                        _figure.PenColor.ByLayer = false;
                        _figure.PenColor.ByBlock = false;
                        break;
                }
                UpdateFigure();
            }
        }

        public SolidColorBrush ColorBrush
        {
            // ByLayer reads the layer's pen color, while ByBlock and Own both read the figure's
            // own pen color. Any other value throws.
            get => ColorInheritance switch
            {
                EInheritance.ByLayer => Tools.ConvertToSolidColorBrush(_figure.Layer.PenColor.SystemColor, _figure.Layer.PenColor.AlphaBlending),
                EInheritance.ByBlock => Tools.ConvertToSolidColorBrush(_figure.PenColor.SystemColor, _figure.PenColor.AlphaBlending),
                EInheritance.Own => Tools.ConvertToSolidColorBrush(_figure.PenColor.SystemColor, _figure.PenColor.AlphaBlending),
                _ => throw new NotImplementedException(),
            };
            set
            {
                // Replaces the figure's PenColor with a new vdColor built from the brush color and
                // its alpha.
                var systemColor = Tools.ConvertToSystemDrawingColor(value);
                _figure.PenColor = new vdColor(systemColor, systemColor.A);
                UpdateFigure();
            }
        }

        public vdLineType LineType
        {
            get => _figure.LineType;
            set
            {
                _figure.LineType = value;
                UpdateFigure();
            }
        }

        public VdConstLineWeight LineWeight
        {
            get => _figure.LineWeight;
            set
            {
                _figure.LineWeight = value;
                UpdateFigure();
            }
        }

        public virtual gPoint AnchorPoint => ActualCoordinates;

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so any vdLine counts, but a vdPolyline counts only
        /// without a spline flag.
        /// </summary>
        public bool MultiVertex => _figure is vdLine
            || _figure is vdPolyline polyline
            && polyline.SPlineFlag == VdConstSplineFlag.SFlagNONE;

        public Box BoundingBox => _figure.BoundingBox;

        public bool GripsVisible 
        {
            get => _figure.ShowGrips;
            set
            {
                _figure.ShowGrips = value;
                UpdateFigure();
            } 
        }

        #endregion Properties

        #region Public Methods

        public void ChangeActualCoordinates(EAxis axis, double value)
        {
            // Works on a clone and assigns it back, so a subclass setter receives a new point
            // instead of having the figure's point changed in place. An unknown axis assigns an
            // unchanged copy, and UpdateFigure is not called here.
            var point = (gPoint)ActualCoordinates.Clone();
            switch (axis)
            {
                case EAxis.X:
                    point.x = value;
                    break;
                case EAxis.Y:
                    point.y = value;
                    break;
                case EAxis.Z:
                    point.z = value;
                    break;
                default:
                    break;
            }
            ActualCoordinates = point;
        }

        public void SetActualLayer(vdLayer layer)
        {
            _figure.Layer = layer;
            UpdateFigure();
        }

        public void UpdateFigure()
        {
            // Update runs first so the figure is recomputed before it is marked for redraw.
            _figure.Update();
            _figure.Invalidate();
        }

        public void InvalidateFigure()
        {
            // Only marks the figure for redraw. The size setters in the subclasses call this
            // before the change and UpdateFigure after it.
            _figure.Invalidate();
        }

        #endregion Public Methods

        #region Private Methods

        private EInheritance GetColorOption()
        {
            // ByLayer is tested before ByBlock, so a figure with both flags set reports ByLayer.
            if (_figure.PenColor.ByLayer)
                return EInheritance.ByLayer;
            if (_figure.PenColor.ByBlock)
                return EInheritance.ByBlock;

            return EInheritance.Own;
        }

        #endregion Private Methods
    }
}
