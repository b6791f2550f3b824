/*
 * Wraps a vdText or a vdMText behind IvdTextCommon, so both expose insertion point, rotation,
 * height and string in the same way. The rotation, height and text setters call InvalidateFigure
 * before the change and UpdateFigure after it.
 */
using System;
using MeldaVik.Interfaces;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;

namespace MeldaVik.Model;

public class TextInfo : InfoObject, ITextInfo
{
    private readonly IvdTextCommon _text;

    public TextInfo(vdText text)
        : base(text)
    {
        _text = text;
    }

    public TextInfo(vdMText text)
        : base(text)
    {
        _text = text;
    }

    public override gPoint ActualCoordinates
    {
        get => _text.InsertionPoint;
        // Sets the insertion point directly, with no invalidate or update call around it.
        protected set => _text.InsertionPoint = value;
    }

    public double Rotation
    {
        get => _text.Rotation;
        set
        {
            InvalidateFigure();
            _text.Rotation = value;
            UpdateFigure();
        }
    }

    public double Height
    {
        get => _text.Height;
        set
        {
            InvalidateFigure();
            _text.Height = value;
            UpdateFigure();
        }
    }

    public string Text
    {
        // Turns \P paragraph markers into the system newline for reading; the setter stores the
        // given string unchanged, without converting it back.
        get => _text.TextString.Replace(@"\P", Environment.NewLine);
        set
        {
            InvalidateFigure();
            _text.TextString = value;
            UpdateFigure();
        }
    }

    public bool IsMultiText => _text is vdMText;
}
