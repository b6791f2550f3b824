/*
 * Builds the label text for a selected point or line and keeps the positions and handles of the
 * drawn label. Assigning SelectedObject rebuilds Text from the point list when a point is set,
 * otherwise from the line list. Text stays null when neither is set. TextPosition must already
 * hold a point before its height is aligned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Reflection;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using aldenor.GEO;
using MeldaVik.Utilities;
using static MeldaVik.Model.PALManagerEnums;

namespace MeldaVik.Model
{
    public class PALAttributeDef
    {
        private readonly List<Attributes> _pointAttributes;
        private readonly List<Attributes> _lineAttributes;
        private SelectedObject _selectedObject;

        public PALAttributeDef(List<Attributes> pointAttributes, List<Attributes> lineAttributes, double textHeight)
        {
            // Text is generated here before the attribute lists are stored, so this works only
            // while a new SelectedObject has neither a point nor a line.
            SelectedObject = new SelectedObject();
            _pointAttributes = pointAttributes;
            _lineAttributes = lineAttributes;
            TextHeight = textHeight;
        }

        public SelectedObject SelectedObject
        {
            get => _selectedObject;
            // Each assignment clears Text and then calls GenerateAttributeText, which appends to it.
            set
            {
                _selectedObject = value;
                Text = null;
                GenerateAttributeText();
            }
        }

        public string Text { get; set; }

        public gPoint InsertionPoint;

        public gPoint TextPosition;

        public double TextHeight { get; set; }
        public bool WithArrow { get; set; }
        public vdHandle TextHandle { get; set; }
        public vdHandle LeaderHandle { get; set; }

        public void SetInsertionPointFromObmenoPoint()
        {
            // Does nothing when no point is selected. Otherwise it copies the point's X, Y and Z
            // into a new gPoint.
            if (SelectedObject.ObmenoPoint != null)
                InsertionPoint = new gPoint(SelectedObject.ObmenoPoint.obmenoPoint.X, SelectedObject.ObmenoPoint.obmenoPoint.Y, SelectedObject.ObmenoPoint.obmenoPoint.Z);
        }

        public void SetTextPositionOnTheSameLevel()
        {
            // Changes only the z of TextPosition, in place. The height comes from InsertionPoint
            // first, then the selected point, then the first polyline vertex of the selected line.
            if (InsertionPoint != null)
            {
                TextPosition.z = InsertionPoint.z;
            }
            else if (SelectedObject.ObmenoPoint != null)
            {
                TextPosition.z = SelectedObject.ObmenoPoint.obmenoPoint.Z;
            }
            else if (SelectedObject.ObmenoLine != null)
            {
                TextPosition.z = SelectedObject.ObmenoLine.Polyline[0].Z;
            }
        }

        private void GenerateAttributeText()
        {
            if (_selectedObject.ObmenoPoint != null)
            {
                foreach (var attribute in _pointAttributes)
                {
                    switch (attribute)
                    {
                        // X, Y and Z use the point's formatted strings, and Number uses PointNo.
                        // Every other attribute is found by reflection as a property whose name
                        // equals the enum name.
                        case Attributes.X:
                            Text += _selectedObject.ObmenoPoint.X2String + Environment.NewLine;
                            break;
                        case Attributes.Y:
                            Text += _selectedObject.ObmenoPoint.Y2String + Environment.NewLine;
                            break;
                        case Attributes.Z:
                            Text += _selectedObject.ObmenoPoint.Z2String + Environment.NewLine;
                            break;
                        case Attributes.Number:
                            Text += _selectedObject.ObmenoPoint.Attributes.PointNo + Environment.NewLine;
                            break;
                        default:
                            {
                                PropertyInfo[] pointAttributesPropertyInfos = _selectedObject.ObmenoPoint.Attributes.GetType().GetProperties();

                                foreach (var propertyInfo in pointAttributesPropertyInfos)
                                {
                                    if (propertyInfo.Name == attribute.ToString())
                                    {
                                        // A null value still appends a newline and leaves an empty
                                        // row, while a name with no matching property appends
                                        // nothing. For the list [Number, Code], the text is the
                                        // number line, then the code line, each ending in a
                                        // newline.
                                        Text += propertyInfo.GetValue(_selectedObject.ObmenoPoint.Attributes)?.ToString() + Environment.NewLine;
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            else if (_selectedObject.ObmenoLine != null)
            {
                foreach (var attribute in _lineAttributes)
                {
                    // Line attributes have no special cases and are all matched by property name.
                    PropertyInfo[] lineAttributesPropertyInfos = _selectedObject.ObmenoLine.Attributes.GetType().GetProperties();

                    foreach (var propertyInfo in lineAttributesPropertyInfos)
                    {
                        if (propertyInfo.Name == attribute.ToString())
                        {
                            Text += propertyInfo.GetValue(_selectedObject.ObmenoLine.Attributes)?.ToString() + Environment.NewLine;
                        }
                    }
                }
            }
        }
    }
}
