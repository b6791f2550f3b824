/*
 * Holds a WGS84 position as L, B and H values. The copy constructor and Clone both return a new,
 * separate object.
 */
using System;


namespace obmeno.PaL
{	
	[Serializable]
	public class WGS84Point
	{
		double m_L;
		double m_B;
		double m_H;

		public double L
		{
			get { return m_L; }
			set { m_L = value; }
		}
		
		public double B
		{
			get { return m_B; }
			set { m_B = value; }
		}
		
		public double H
		{
			get { return m_H; }
			// Every assignment, including the ones in the constructors, rounds H to three
			// decimals: for example, 12.34567 is stored as 12.346.
			set { m_H = Math.Round(value,3); }
		}

		public WGS84Point() :
			this(0.0, 0.0, 0.0){}
		public WGS84Point(WGS84Point Pkt) :
			this(Pkt.L, Pkt.B, Pkt.H) {}
		public WGS84Point(double dL, double dB, double dH)
		{
			this.L = dL;
			this.B = dB;
			this.H = dH;
		}
		public WGS84Point Clone()
		{
			WGS84Point wGS84Point = new WGS84Point();
			wGS84Point.L = this.L;
			wGS84Point.B = this.B;
			wGS84Point.H = this.H;
			return wGS84Point;
		}
	}
}
