/*
 * Acts as a figure filter that accepts up to seven exact runtime types. Each larger constructor
 * chains to the next smaller one and fills one more slot.
 */
using System;
using MeldaVik.Interfaces;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Model;

public class TypeSpecification : ISpecification<vdFigure>
{
    private readonly Type _type1;
    private readonly Type _type2;
    private readonly Type _type3;
    private readonly Type _type4;
    private readonly Type _type5;
    private readonly Type _type6;
    /// <summary>
    /// Slots not passed to the constructor stay null.
    /// </summary>
    private readonly Type _type7;

    public TypeSpecification(Type type1)
    {
        _type1 = type1;
    }

    public TypeSpecification(Type type1, Type type2)
        : this(type1)
    {
        _type2 = type2;
    }

    public TypeSpecification(Type type1, Type type2, Type type3)
        : this(type1, type2)
    {
        _type3 = type3;
    }

    public TypeSpecification(Type type1, Type type2, Type type3, Type type4)
        : this(type1, type2, type3)
    {
        _type4 = type4;
    }

    public TypeSpecification(Type type1, Type type2, Type type3, Type type4, Type type5)
        : this(type1, type2, type3, type4)
    {
        _type5 = type5;
    }

    public TypeSpecification(Type type1, Type type2, Type type3, Type type4, Type type5, Type type6)
        : this(type1, type2, type3, type4, type5)
    {
        _type6 = type6;
    }

    public TypeSpecification(Type type1, Type type2, Type type3, Type type4, Type type5, Type type6, Type type7)
        : this(type1, type2, type3, type4, type5, type6)
    {
        _type7 = type7;
    }

    public bool IsSatisfied(vdFigure item)
    {
        // Types are compared with ==, so a subclass of a listed type does not match, and a null
        // slot never equals a real type. A null item throws on GetType.
        var type = item.GetType();

        if (type == _type1 || type == _type2 || type == _type3 || type == _type4 || type == _type5 || type == _type6 || type == _type7)
        {
            return true;
        }

        return false;
    }
}
