/*
 * Exposes a VectorDraw line as an InfoObject whose editable coordinates belong to one selected
 * endpoint. A vertex index runs over 0 (none), 1 (start) and 2 (end), and ActualCoordinates reads
 * or writes the endpoint it names. It also reports the midpoint, a common height, length, slope
 * and direction.
 */
using MeldaVik.Interfaces;
using System;
using VectorDraw.Geometry;
using VectorDraw.Professional.ComponentModel;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using MeldaVik.Utilities;

namespace MeldaVik.Model
{
    public class LineInfo : InfoObject, ILineInfo
    {
        public LineInfo(vdLine line) : base(line)
        {
            _line = line;
        }

        public override gPoint ActualCoordinates
        {
            // With index 0 the getter returns a fresh gPoint and the setter changes nothing.
            get => _currentVertex == 1 ? _line.StartPoint : _currentVertex == 2 ? _line.EndPoint : new gPoint();
            protected set
            {
                if (_currentVertex == 1) _line.StartPoint = value;
                if (_currentVertex == 2) _line.EndPoint = value;
            }
        }

        public override gPoint AnchorPoint => (_line.StartPoint + _line.EndPoint) / 2;
        

        public double? AllHeights
        {
            // Returns the start height only when the two ends differ by at most 0.001 in z, and
            // null otherwise. Setting null is ignored; a value is applied by cloning each
            // endpoint, changing its z and assigning it back.
            get => Math.Abs(_line.StartPoint.z - _line.EndPoint.z) > 0.001 ? null : _line.StartPoint.z;
            set
            {
                if (!value.HasValue) return;

                var start = (gPoint)_line.StartPoint.Clone();
                start.z = value.Value;
                _line.StartPoint = start;

                var end = (gPoint)_line.EndPoint.Clone();
                end.z = value.Value;
                _line.EndPoint = end;
            }
        }

        public int CurrentVertex => _currentVertex;

        /// <summary>
        /// Declared with new, so it hides the base member and runs only through a LineInfo
        /// reference. It steps 0 to 1 to 2 and returns true, then wraps from 2 to 0 and returns
        /// false.
        /// </summary>
        public new bool NextVertex()
        {
            if (_currentVertex == 2)
            {
                _currentVertex = 0;
                return false;
            }
            else
            {
                _currentVertex++;
                return true;
            }
        }

        /// <summary>
        /// Steps 2 to 1 and 0 to 2 and returns true; from 1 it goes to 0 and returns false.
        /// </summary>
        public new bool PreviousVertex()
        {
            switch (_currentVertex)
            {
                case 0:
                    _currentVertex = 2;
                    break;
                case 1:
                    _currentVertex = 0;
                    return false;
                default:
                    _currentVertex--;
                    break;
            }

            return true;
        }

        public double Length => _line.Length();

        /// <summary>
        /// Height change over horizontal distance as a percentage, so a rise of 2 over 50 gives 4.
        /// </summary>
        public double Inclination => (_line.EndPoint.z - _line.StartPoint.z) / _line.StartPoint.Distance2D(_line.getEndPoint()) * 100;

        public double Direction => VdTools.GetDirectionAngle(_line.StartPoint, _line.EndPoint);

        private readonly vdLine _line;
        private int _currentVertex;
    }
}
