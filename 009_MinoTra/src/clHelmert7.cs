/*
 * Turns WGS84 geographic points into local coordinates using a seven-parameter Helmert
 * transformation on geocentric coordinates, a conformal projection and a grid-interpolated height
 * correction. Latitude, longitude and height become Cartesian XYZ, pass through Transform7P with
 * the static parameters from InitHelmert7P, and return to geographic form before projection.
 * Separately, the input latitude and longitude select a grid cell that stays cached in static
 * fields, so nearby points reuse it. Parameters and cache are shared by every instance.
 */
using MathNet.Numerics.LinearAlgebra;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace MinoTra {
	public class clHelmert7 {
		private static Cell m_currentCell = null;
		private static clGrid m_currentGrid9 = null;
		private static bool isEdgeCell = false;
		private clGrid Grid = new clGrid();
		public clGlobal Global = new clGlobal();
		CultureInfo cultInfo = CultureInfo.InvariantCulture;

		static p7 params7h = new p7() { dX = 0, dY = 0, dZ = 0, m = 0, Rot_X = 0, Rot_Y = 0, Rot_Z = 0 };
		internal clGridAll GridAll = new clGridAll();

		public void InitHelmert7P(double dx, double dy, double dz, double rotX, double roty, double rotz, double m) {
			params7h.dX = dx; params7h.dY = dy; params7h.dZ = dz;
			params7h.Rot_X = rotX; params7h.Rot_Y = roty; params7h.Rot_Z = rotz;
			params7h.m = m;
		}

		public p7 Params7H() {
			return params7h;
		}

		/// <summary>
		/// Small-angle form newpoint = T + (1+m)·R·x, with the rotation parameters placed straight
		/// into R, so rotations are in radians and m is the scale difference from 1. Example: Rot_Z
		/// = 1e-5 alone, applied to x = (1,000,000, 0, 0), gives y = −10 m.
		/// </summary>
		public TransPoint3D Transform7P(Vector<double> point) {
			Vector<double> trans = Vector<double>.Build.Dense(3);
			trans[0] = params7h.dX;
			trans[1] = params7h.dY;
			trans[2] = params7h.dZ;
			Matrix<double> rotScale = Matrix<double>.Build.Dense(3, 3);
			rotScale[0, 0] = 1; rotScale[0, 1] = params7h.Rot_Z; rotScale[0, 2] = -params7h.Rot_Y;
			rotScale[1, 0] = -params7h.Rot_Z; rotScale[1, 1] = 1; rotScale[1, 2] = params7h.Rot_X;
			rotScale[2, 0] = params7h.Rot_Y; rotScale[2, 1] = -params7h.Rot_X; rotScale[2, 2] = 1;
			double scalefactor = params7h.m;
			Vector<double> newpoint = trans + (1 + scalefactor) * rotScale.Multiply(point);
			return new TransPoint3D() { X = newpoint[0], Y = newpoint[1], Z = newpoint[2] };
		}

		public sLocal TransformH7GL(sWGS84 pGlobal) {
			double m, r;
			TransPoint3D pointBlh = GeoidUndulation.BLH2XYZ(pGlobal.Latitude, pGlobal.Longitude, pGlobal.Altitude);
			Vector<double> point3d = Vector<double>.Build.Dense(3);
			point3d[0] = pointBlh.X;
			point3d[1] = pointBlh.Y;
			point3d[2] = pointBlh.Z;
			TransPoint3D pointTrans = Transform7P(point3d);
			TransPoint3D pointBLH = GeoidUndulation.XYZ2BLH(pointTrans.X, pointTrans.Y, pointTrans.Z);
			m = 0;
			r = 9;
			PointDouble gk_theta = GeoidUndulation.Konforme_Koordinaten_LB2GK_oe(pointBLH.Y, pointBLH.X, r, ref m);

			double grid;
			bool isInternalCell = false;
			// A new cell is looked up only when none is cached or the point has left the cached
			// one; otherwise the cached cell and its edge flag are reused without re-initialising
			// the interpolators.
			if (m_currentCell == null || !m_currentCell.Contains(pGlobal.Latitude, pGlobal.Longitude)) {
				m_currentCell = GridAll.FindCell(pGlobal.Latitude, pGlobal.Longitude, ref isEdgeCell, ref isInternalCell);
				if (isInternalCell) {
					if (isEdgeCell) {
						Bilin.Init(m_currentCell);
						grid = Bilin.bLinInt(pGlobal.Latitude, pGlobal.Longitude);
					} else {
						// Bicubic interpolation needs the full 3×3 neighbourhood; when that is
						// incomplete the cache is cleared so the next call searches again.
						if (!Grid.Complete3x3Grid(m_currentCell)) {
							grid = 999999;
							m_currentCell = null;
						} else {
							// new grid 
							m_currentGrid9 = new clGrid(m_currentCell);
							grid = Bicu.bcuint(pGlobal.Latitude, pGlobal.Longitude);
							// 999999 marks a missing value. A bicubic failure falls back to
							// bilinear in the same cell, and a value that stays missing is
							// subtracted from the altitude as it is.
							if (double.IsNaN(grid) || grid == 999999) {
								Bilin.Init(m_currentCell);
								grid = Bilin.bLinInt(pGlobal.Latitude, pGlobal.Longitude);
							}
						}
					}
				} else {
					grid = 999999;
				}
			} else {
				if (isEdgeCell) {
					grid = Bilin.bLinInt(pGlobal.Latitude, pGlobal.Longitude);
				} else {
					grid = Bicu.bcuint(pGlobal.Latitude, pGlobal.Longitude);
					if (double.IsNaN(grid) || grid == 999999) {
						Bilin.Init(m_currentCell);
						grid = Bilin.bLinInt(pGlobal.Latitude, pGlobal.Longitude);
					}
				}
			}
			if (double.IsNaN(grid)) {
				grid = 999999;
			}


			return new sLocal() { X = gk_theta.X, Y = gk_theta.Y, Z = pGlobal.Altitude - grid };
		}

		public sLocal ConvertToLocal(sWGS84 point, eAngleFormat format) {
			PointDouble degmin = format == eAngleFormat.degreeMinutes ? Global.DegMin2Decimal(new PointDouble() { X = point.Latitude, Y = point.Longitude }) : new PointDouble() { X = point.Latitude, Y = point.Longitude };
			return TransformH7GL(new sWGS84() { Latitude = degmin.X, Longitude = degmin.Y, Altitude = point.Altitude });
		}

		/// <summary>
		/// Only lines starting with a number that has a decimal point are read, parsed with the
		/// invariant culture. Any trailing text after the number is ignored.
		/// </summary>
		public bool SetParametersFromFile(string path) {
			StreamReader sreader = new StreamReader(path);
			string sline;
			// Example: '  -12.5e3 dX' yields −12500, while '582 dX' has no decimal point and is
			// skipped. Several leading signs, as in '--1.0', match the pattern but make
			// Double.Parse throw FormatException.
			Regex r = new Regex("^[\\s]*(?<x>[+-]*[\\d]+\\.[\\d]+([eE][+-]?[\\d]+)?).*", RegexOptions.None);
			List<double> paramsD = new List<double>();
			while ((sline = sreader.ReadLine()) != null) {
				Match m = r.Match(sline);
				if (m.Success) {
					paramsD.Add(Double.Parse(m.Result("${x}"), cultInfo));
				}
			}

			return true;
		}

		public bool SetUndulationInfoFromFile(string path) {
			return true;
		}

		public bool CreateLoc(int zone, bool respectScale, double vTranslation, sWGS84 point, sPlaneParameter planeParameter, ref string locPath) {
			return false;
		}
	}
}
