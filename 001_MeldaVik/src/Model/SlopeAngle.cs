/*
 * Holds a slope as a number plus its unit and converts it to radians or to display text.
 */
using System;

namespace MeldaVik.Model
{
    public class SlopeAngle
    {
        public SlopeAngle(double value, EAngle type)
        {
            Value = value;
            Type = type;
        }

        public double Value { get; set; }

        public EAngle Type { get; set; }

        public double GetRadian()
        {
            // Grad and gon scale linearly, while percent and the ratios go through the arctangent.
            // For example, 100 percent gives atan(1) = π/4, Ratio 2 (1/2) gives atan(0.5) and
            // ReverseRatio 2 (2/1) gives atan(2). Unknown types give 0.
            return Type switch
            {
                EAngle.Grad => Value * Math.PI / 180,
                EAngle.Gon => Value * Math.PI / 200,
                EAngle.Percentage => Math.Atan(Value / 100),
                EAngle.Ratio => Math.Atan(1 / Value),
                EAngle.ReverseRatio => Math.Atan(Value / 1),
                _ => 0
            };
        }

        public string GetText()
        {
            return Type switch
            {
                EAngle.Grad => Value + "°",
                EAngle.Gon => Value + " gon",
                EAngle.Percentage => Value + "%",
                EAngle.Ratio => "1/" + Value,
                EAngle.ReverseRatio => Value + "/1",
                _ => string.Empty
            };
        }
    }
}
