/*
 * Models a named reference point whose X, Y and Z are copied from InsertionPoint rounded to three
 * decimals. They are refreshed when Handle is set or when UpdateCoordinatesFromInsertionPoint is
 * called.
 */
using System;
using OBMENO_Files.Model;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;

namespace MeldaVik.Model;

public class RefPoint : LoadedPoint
{
    private vdHandle _handle;

    public RefPoint(string name)
        : base(name)
    {
    }

    public RefPoint(string name, double x, double y, double z)
        : base(name, x, y, z)
    {
        InsertionPoint = new gPoint(x, y, z);
    }

    public vdHandle Handle
    {
        get => _handle;
        set
        {
            // Setting a null handle first resets InsertionPoint to a new gPoint, and the
            // coordinates are then refreshed from that point.
            if (value == null)
            {
                InsertionPoint = new gPoint();
            }

            _handle = value;
            UpdateCoordinatesFromInsertionPoint();
        }
    }

    public gPoint InsertionPoint = new();

    public void UpdateCoordinatesFromInsertionPoint()
    {
        // Each coordinate is rounded to three places, so 12.34567 becomes 12.346.
        X = Math.Round(InsertionPoint.x, 3);
        Y = Math.Round(InsertionPoint.y, 3);
        Z = Math.Round(InsertionPoint.z, 3);
    }
}
