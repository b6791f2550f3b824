/*
 * Holds settings for MengenAttributes output, namely the attribute list, X and Y offsets, text
 * height and two flags, with their initial defaults.
 */
using System.Collections.Generic;
using static MeldaVik.Model.PALManagerEnums;

namespace MeldaVik.Model
{
    public class MengenManagerSettings
    {
        public List<MengenAttributes> Attributes { get; set; } = new List<MengenAttributes>();
        public int OffsetX { get; set; } = 2;
        public int OffsetY { get; set; } = 1;
        public double TextHeight { get; set; } = 0.25;
        public bool Comma { get; set; }
        public bool Advice { get; set; } = true;

        /// <summary>
        /// Appends rather than replaces, so a second call lists Number, Length and Area twice.
        /// </summary>
        public void SetDefault()
        {
            Attributes.AddRange(new[]
            {
                MengenAttributes.Number,
                MengenAttributes.Length,
                MengenAttributes.Area
            });
        }
    }
}
