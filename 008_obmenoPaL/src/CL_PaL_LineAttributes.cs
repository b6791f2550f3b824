/*
 * Attribute record for lines and areas: it adds closed and area flags, a color object and a width
 * (starting at 0) to the base attributes, and it replaces the base identifier with Line.
 */
using aldenor.GEO.aldenorTools;
using System;

namespace obmeno.PaL
{
	[Serializable]
	public class CL_PaL_LineAttributes : CL_PaL_BaseAttributes
	{
		public static byte DefaultAlphaBlendingOfArea = 155;

		public CL_PaL_LineAttributes()
		{
			Closed = false;
			IsArea = false;
			aldenorColor = new CL_aldenorColor();

			Width = 0;
			obmenoXDataID = eOBMENO_XDataID.Line;
		}
		public bool Closed { get; set; }
		public bool IsArea { get; set; }
		public CL_aldenorColor aldenorColor { get; set; }
		public double Width { get; set; }
	}
}
