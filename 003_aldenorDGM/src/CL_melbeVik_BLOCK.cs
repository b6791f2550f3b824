using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using aldenor.GEO;
using aldenor.TG;
using aldenor.Tools;

namespace aldenor.DGM
{
	/// <summary>
	/// Summary description for CL_melbeVik_BLOCK.
	/// </summary>
	public class CL_melbeVik_BLOCK
	{
		// Globale Variable
		private CL_melbeVik_App	m_clApp;
		private int				m_nId;
		private int				m_nId_Modell;
		private int				m_nId_Mother;
		private int				m_nLevel;
		private bool			m_bNew;
		private bool			m_bModified;
		private bool			m_bSelected;
		private Point3D			m_PktMin;
		private Point3D			m_PktMax;
		private Point3D			m_Step;
		private double			m_dRichtung;
		private double			m_dEinfallen;
		private double			m_dSinus;
		private double			m_dCosinus;
		private double			m_dSinEinf;
		private double			m_dCosEinf;
		private string			m_csName;

		// Criterion, which volumen element belongs to a submodell
		// 0 : Remains in the mother block
		// > 0 : belongs to submodell
		private int[,,]			m_vnSubFlag;

		private int[]			m_nIndMinMoBlk = new int[3];
		private int[]			m_nIndMaxMoBlk = new int[3];

		private int[]			m_nAnzBlk = new int[3];

		// Attributwerte
		private CL_melbeVik_BLOCK_VOL_ATT[,,]	m_vclWerte;

		// Verweise
		private CL_melbeVik_BLOCK	m_clNextBlock;
		private CL_melbeVik_BLOCK	m_clMotherBlock;		// Mother Block

		// Fuer user Break
		private aldenorFktChkUsrBreak	m_FktCheckUserBreak;

		/// <summary>
		/// Constructor
		/// </summary>
		public CL_melbeVik_BLOCK()
		{
			m_clApp = null;
			m_FktCheckUserBreak = null;

			Initialize();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="clApp">melbeVik-Application</param>
		/// <param name="FktCheckUserBreak">User-Break function</param>
		public CL_melbeVik_BLOCK(CL_melbeVik_App clApp, aldenorFktChkUsrBreak FktCheckUserBreak)
		{
			m_clApp = clApp;
			m_FktCheckUserBreak = FktCheckUserBreak;

			Initialize();
		}

		#region watch-outs

		/// <summary>
		/// Block-ID
		/// </summary>
		public int ID => m_nId;

		/// <summary>
		/// ModellID of owning model
		/// </summary>
		public int ID_Modell => m_nId_Modell;

		/// <summary>
		/// Blockname
		/// </summary>
		public string Name
		{
			get => m_csName;
			set => m_csName = value;
		}

		/// <summary>
		/// Block-Level (0...n)
		/// </summary>
		public int Level => m_nLevel;

		/// <summary>
		/// Isnew
		/// </summary>
		public bool IsNew
		{
			get => m_bNew;
			set => m_bNew = value;
		}

		/// <summary>
		/// Block size in number of volumen elements (x, y, z)
		/// </summary>
		public int[] CountBlock => m_nAnzBlk;
		
		/// <summary>
		/// Minimum point in block coordinates
		/// </summary>
		public Point3D PktMin
		{
			get => m_PktMin;
			set => m_PktMin.Set(value);
		}

		/// <summary>
		/// Maximum point in block coordinates
		/// </summary>
		public Point3D PktMax
		{
			get => m_PktMax;
			set => m_PktMax.Set(value);
		}

		/// <summary>
		/// Step size (x, y, z) for volumen elements
		/// </summary>
		public Point3D Step
		{
			get => m_Step;
			set => m_Step.Set(value);
		}

		/// <summary>
		/// Rotation in global coordiantes
		/// </summary>
		public double Rotation
		{
			get => m_dRichtung;
			set => m_dRichtung = value;
		}

		/// <summary>
		/// Inclination in gloabal coordinates (+ can be backward as well)
		/// </summary>
		public double Einfallen
		{
			get => m_dEinfallen;
			set => m_dEinfallen = value;
		}

		/// <summary>
		/// SubFlag
		/// </summary>
		public int[,,] SubFlag => m_vnSubFlag;

		/// <summary>
		/// Index array of starting point of blockmodell relative to enfolding mother block
		/// </summary>
		public int[] IndexMinMoBlk
		{
			get => m_nIndMinMoBlk;
			set => m_nIndMinMoBlk = value;
		}

		/// <summary>
		/// Index array of end point of blockmodell relative to enfolding mother block
		/// </summary>
		public int[] IndexMaxMoBlk
		{
			get => m_nIndMaxMoBlk;
			set => m_nIndMaxMoBlk = value;
		}

		/// <summary>
		/// Next block
		/// </summary>
		public CL_melbeVik_BLOCK NextBlock
		{
			get => m_clNextBlock;
			set => m_clNextBlock = value;
		}

		/// <summary>
		/// Mother block
		/// </summary>
		public CL_melbeVik_BLOCK MotherBlock
		{
			get => m_clMotherBlock;
			set => m_clMotherBlock = value;
		}

		/// <summary>
		/// Attribut value field
		/// </summary>
		public CL_melbeVik_BLOCK_VOL_ATT[,,] VOL_ATT_Values => m_vclWerte;

		#endregion
		
		/// <summary>
		/// Initialize
		/// </summary>
		public void Initialize()
		{
			m_csName = "NN";
			m_nId = -1;
			m_nId_Modell = -1;
			m_nId_Mother = -1;
			m_nLevel = 0;

			m_bNew  = false;
			m_bModified = false;
			m_bSelected = false;

			m_PktMin = new aldenor.GEO.Point3D();
			m_PktMax = new aldenor.GEO.Point3D(1000.0, 1000.0, 100.0);
			m_Step = new aldenor.GEO.Point3D(25.0, 25.0, 25.0);

			// Block limits
			m_nAnzBlk[0] = 40;
			m_nAnzBlk[1] = 40;
			m_nAnzBlk[2] = 4;

			// Index starting point relative to enfolding mother block
			m_nIndMinMoBlk[0] = 0;
			m_nIndMinMoBlk[1] = 0;
			m_nIndMinMoBlk[2] = 0;

			// Index end point relative to enfolding mother block
			m_nIndMaxMoBlk[0] = 40;
			m_nIndMaxMoBlk[1] = 40;
			m_nIndMaxMoBlk[2] = 4;

			// Rotation / Inclination
			m_dRichtung = 0.0;
			m_dEinfallen = 0.0;
			m_dSinus = 0.0;
			m_dCosinus = 1.0;
			m_dSinEinf = 0.0;
			m_dCosEinf = 1.0;

			m_vnSubFlag = null;
			m_vclWerte = null;

			m_clNextBlock = null;
			m_clMotherBlock = null;
		}

		/// <summary>
		/// Value field (de-)allocation
		/// </summary>
		internal bool AllocVolAtt()
		{
			m_vclWerte = null;
			m_vclWerte = new CL_melbeVik_BLOCK_VOL_ATT[m_nAnzBlk[0], m_nAnzBlk[1], m_nAnzBlk[2]];

			if (m_vclWerte == null)
			{
				return false;
			}
			else
			{
				// Every cell gets its own attribute object, so no cell is null after a successful
				// call.
				for(int ix = 0; ix < m_nAnzBlk[0]; ix++)
				{
					for(int iy = 0; iy < m_nAnzBlk[1]; iy++)
					{
						for(int iz = 0; iz < m_nAnzBlk[2]; iz++)
						{
							m_vclWerte[ix, iy, iz] = new CL_melbeVik_BLOCK_VOL_ATT();
							if (m_vclWerte[ix, iy, iz] == null)
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Free value fields
		/// </summary>
		internal void FreeVolAtt()
		{
			if (m_vclWerte != null)
			{
				m_vclWerte = null;
			}
		}

		/// <summary>
		/// Free blocks
		/// </summary>
		internal void Free()
		{
			if (m_clNextBlock != null)
			{
				// Freeing recurses down the whole chain, then resets this block to its defaults.
				m_clNextBlock.Free();
				m_clNextBlock = null;
			}
			if (m_vnSubFlag != null)
			{
				m_vnSubFlag = null;
			}

			FreeVolAtt();

			Initialize();
		}

		/// <summary>
		/// Mother block 
		/// </summary>
		/// <param name="nId">Id of mother block</param>
		/// <returns>Pointer to mother block</returns>
		public CL_melbeVik_BLOCK GetMotherBlock(int nId)
		{
			for(CL_melbeVik_BLOCK ptr = this; ptr != null; ptr = ptr.m_clNextBlock)
			{
				if (ptr.m_nId == nId)
				{
					return ptr;
				}
			}
			return null;
		}

		/// <summary>
		/// Function creates a sub-blockmodell
		/// </summary>
		/// <returns>Pointer to new block</returns>
		public CL_melbeVik_BLOCK CreateSubBlock()
		{
			CL_melbeVik_BLOCK clBlkNew = new CL_melbeVik_BLOCK(m_clApp, m_FktCheckUserBreak);
			clBlkNew.m_bNew = true;
			clBlkNew.m_nId = -1;
			clBlkNew.m_nId_Modell = m_nId_Modell;
			clBlkNew.m_nId_Mother = m_nId;
			clBlkNew.m_nLevel = m_nLevel + 1;

			// Double resolution in sub-blockmodell
			clBlkNew.m_Step.Set(this.m_Step.X * 0.5, this.m_Step.Y * 0.5, this.m_Step.Z * 0.5);

			// Set size and position of sub-blockmodell
			for(int i = 0; i < 3; i++)
			{
				clBlkNew.m_nIndMinMoBlk[i] = 0;
				clBlkNew.m_nIndMaxMoBlk[i] = this.m_nAnzBlk[i];
				clBlkNew.m_nAnzBlk[i] = this.m_nAnzBlk[i] * 2;
			}

			clBlkNew.m_dRichtung = this.m_dRichtung;
			clBlkNew.m_dSinus = this.m_dSinus;
			clBlkNew.m_dCosinus = this.m_dCosinus;
			clBlkNew.m_dEinfallen = this.m_dEinfallen;
			clBlkNew.m_dSinEinf = this.m_dSinEinf;
			clBlkNew.m_dCosEinf = this.m_dCosEinf;

			// The new block is linked to its mother but not added to the NextBlock chain; callers
			// have to insert it.
			clBlkNew.m_clMotherBlock = this;

			return clBlkNew;
		}

		/// <summary>
		/// Function determines subflags
		/// </summary>
		/// <returns>bool</returns>
		public bool SetSubFlags()
		{
			// Loop all sub-blockmodells
			CL_melbeVik_BLOCK clBlock = this;
			while(clBlock != null)
			{
				clBlock.m_vnSubFlag = new int[clBlock.m_nAnzBlk[0], clBlock.m_nAnzBlk[1], clBlock.m_nAnzBlk[2]];
				if (clBlock.m_vnSubFlag == null)
				{
					return false;
				}
				for(int ix = 0; ix < clBlock.m_nAnzBlk[0]; ix++)
				{
					for(int iy = 0; iy < clBlock.m_nAnzBlk[1]; iy++)
					{
						for(int iz = 0; iz < clBlock.m_nAnzBlk[2]; iz++)
						{
							clBlock.m_vnSubFlag[ix, iy, iz] = 0;
						}
					}
				}
				
				// Next block
				clBlock = clBlock.m_clNextBlock;
			}

			// Loop all sub-blockmodells
			clBlock = this;
			while(clBlock != null)
			{
				// Level 0 blocks and blocks without a mother are skipped; flags stay 0 for them.
				if (clBlock.m_nLevel == 0 || clBlock.m_clMotherBlock == null)
				{
					// Keiner Muter -> Ende
					clBlock = clBlock.m_clNextBlock;
					continue;
				}

				CL_melbeVik_BLOCK clMotherBlk = clBlock.m_clMotherBlock;
				for(int iz = clBlock.m_nIndMinMoBlk[2]; iz < clBlock.m_nIndMaxMoBlk[2]; iz++)
				{
					for(int iy = clBlock.m_nIndMinMoBlk[1]; iy < clBlock.m_nIndMaxMoBlk[1]; iy++)
					{
						for(int ix = clBlock.m_nIndMinMoBlk[0]; ix < clBlock.m_nIndMaxMoBlk[0]; ix++)
						{
							// A mother cell's flag counts how many sub-blocks cover it, so
							// overlapping sub-blocks give values above 1. The mother must be in
							// this chain, or its flag array is null here.
							clMotherBlk.m_vnSubFlag[ix, iy, iz]++;
						}
					}
				}
				// Next block
				clBlock = clBlock.m_clNextBlock;

			}//while(clBlock != null)

			return true;
		}

		/// <summary>
		/// Compute color values
		/// </summary>
		/// <param name="bOnlyDefinedValues">bool</param>
		/// <param name="clAktFbSkala">CL_melbeVik_ColorScale</param>
		public void SetFarben(bool bOnlyDefinedValues, CL_melbeVik_ColorScale clAktFbSkala)
		{
			if (m_vclWerte == null)
			{
				return;
			}
			for(int iz = 0; iz < m_nAnzBlk[2]; iz++)
			{
				for(int ix = 0; ix < m_nAnzBlk[0]; ix++)
				{
					for(int iy = 0; iy < m_nAnzBlk[1]; iy++)
					{
						if (bOnlyDefinedValues)
						{
							if (m_vclWerte[ix, iy, iz].bDefined == false)
							{
								m_vclWerte[ix, iy, iz].clFarbe = Color.White;
								continue;
							}
						}
						m_vclWerte[ix, iy, iz].clFarbe = clAktFbSkala.GetColor(m_vclWerte[ix, iy, iz].dWert);
					}
				}
			}
		}

		/// <summary>
		/// Transform volume to percent
		/// </summary>
		public void SetVolProzente()
		{
			long ix, iy, iz;

			// A cell volume is Step.X * Step.Y * cos(dip) * Step.Z; the factor 100 makes a full
			// cell map to 100 percent: 30 m3 in a 25 * 25 * 25 cell becomes 30 / 156250 * 100 =
			// 0.0192.
			double dVolElem = this.m_Step.Z * this.m_dCosEinf * this.m_Step.Y * this.m_Step.X;
			if (dVolElem == 0.0)
			{
				return;
			}
			// This scaling divides in place, so calling it twice scales the values twice.
			dVolElem /= 100.0;

			for(iz = 0; iz < m_nAnzBlk[2]; iz++)
			{
				for(iy = 0; iy < m_nAnzBlk[1]; iy++)
				{
					for(ix = 0; ix < m_nAnzBlk[0]; ix++)
					{
						m_vclWerte[ix, iy, iz].dWert /= dVolElem;
					}
				}
			}
		}

		/// <summary>
		/// Coordinates of a volumen node point
		/// </summary>
		/// <param name="Punkt">Point3D</param>
		/// <param name="ir">int</param>
		/// <param name="ih">int</param>
		/// <param name="iz">z</param>
		public void PunktKoordinaten(Point3D Punkt, int ir, int ih, int iz)
		{
			// Rows along the dip are shortened by cos(dip) in plan and lowered by sin(dip): with
			// Step.Y 25 and 30 degrees dip, row 2 sits 2 * 21.65 = 43.3 further in plan and 2 *
			// 12.5 = 25 lower.
			double dStep = m_Step.Y * m_dCosEinf;
			Punkt.X = m_PktMin.X + m_Step.X * ir * m_dCosinus + dStep * ih * m_dSinus;
			Punkt.Y = m_PktMin.Y - m_Step.X * ir * m_dSinus + dStep * ih * m_dCosinus;
			Punkt.Z = m_PktMin.Z - (double)ih * m_Step.Y * m_dSinEinf + iz * m_Step.Z;
		}

		/// <summary>
		/// Coordinates of a volumen node point
		/// </summary>
		/// <param name="ir">int</param>
		/// <param name="ih">int</param>
		/// <param name="iz">int</param>
		/// <returns>Point3D</returns>
		public Point3D PunktKoordinaten(int ir, int ih, int iz)
		{
			Point3D ptResult = new Point3D();

			double dStep = m_Step.Y * m_dCosEinf;
			ptResult.X = m_PktMin.X + m_Step.X * ir * m_dCosinus + dStep * ih * m_dSinus;
			ptResult.Y = m_PktMin.Y - m_Step.X * ir * m_dSinus + dStep * ih * m_dCosinus;
			ptResult.Z = m_PktMin.Z - (double)ih * m_Step.Y * m_dSinEinf + iz * m_Step.Z;

			return ptResult;
		}

		/// <summary>
		/// Coordinates of a volumen cell middle point
		/// </summary>
		/// <param name="Punkt">Point3D</param>
		/// <param name="ir">int</param>
		/// <param name="ih">int</param>
		/// <param name="iz">int</param>
		public void MittelpunktKoordinaten(Point3D Punkt, int ir, int ih, int iz)
		{
			double dStep;
			double dR = ir + 0.5;
			double dH = ih + 0.5;
			double dZ = iz + 0.5;

			dStep = m_Step.Y * m_dCosEinf;
			Punkt.X = m_PktMin.X + m_Step.X * dR * m_dCosinus + dStep * dH * m_dSinus;
			Punkt.Y = m_PktMin.Y - m_Step.X * dR * m_dSinus + dStep * dH * m_dCosinus;
			Punkt.Z = m_PktMin.Z - dH * m_Step.Y * m_dSinEinf + dZ * m_Step.Z;
		}

		/// <summary>
		/// Coordinates of a volumen cell middle point
		/// </summary>
		/// <param name="ir">int</param>
		/// <param name="ih">int</param>
		/// <param name="iz">int</param>
		/// <returns>Point3D</returns>
		public Point3D MittelpunktKoordinaten(int ir, int ih, int iz)
		{
			Point3D ptResult = new Point3D();

			double dStep;
			double dR = ir + 0.5;
			double dH = ih + 0.5;
			double dZ = iz + 0.5;

			dStep = m_Step.Y * m_dCosEinf;
			ptResult.X = m_PktMin.X + m_Step.X * dR * m_dCosinus + dStep * dH * m_dSinus;
			ptResult.Y = m_PktMin.Y - m_Step.X * dR * m_dSinus + dStep * dH * m_dCosinus;
			ptResult.Z = m_PktMin.Z - dH * m_Step.Y * m_dSinEinf + dZ * m_Step.Z;

			return ptResult;
		}

		/// <summary>
		/// Coordinates of a volume node point considering a scaling factor
		/// </summary>
		/// <param name="Punkt">Point3D</param>
		/// <param name="ir">int</param>
		/// <param name="ih">int</param>
		/// <param name="iz">int</param>
		/// <param name="dFaktorZ">double</param>
		public void PunktKoordFaktor(Point3D Punkt, int ir, int ih, int iz, double dFaktorZ)
		{
			double dStep = m_Step.Y * m_dCosEinf;
			Punkt.X = m_PktMin.X + m_Step.X * ir * m_dCosinus + dStep * ih * m_dSinus;
			Punkt.Y = m_PktMin.Y - m_Step.X * ir * m_dSinus + dStep * ih * m_dCosinus;

			if (dFaktorZ == 1.0)
			{
				Punkt.Z = m_PktMin.Z - (double)ih * m_Step.Y * m_dSinEinf + iz * m_Step.Z;
				return;
			}

			// With a vertical scale factor the height is rebuilt from the root block's PktMin,
			// adding each sub-block's offset inside its mother, so stacked sub-blocks scale
			// consistently.
			double dSum = (double)iz * m_Step.Z * dFaktorZ - (double)ih * m_Step.Y * m_dSinEinf;

			CL_melbeVik_BLOCK clBlock = this;
			CL_melbeVik_BLOCK clMother = clBlock.m_clMotherBlock;
			while (clMother != null)
			{
				// This uses the dip sine of this block for every level; CreateSubBlock copies the
				// same sine to sub-blocks.
				dSum += (double)clBlock.m_nIndMinMoBlk[2] * clMother.m_Step.Z * dFaktorZ - (double)clBlock.m_nIndMinMoBlk[1] * clMother.m_Step.Y * m_dSinEinf;
				clBlock = clMother;
				clMother = clBlock.m_clMotherBlock;
			}
			Punkt.Z = clBlock.m_PktMin.Z + dSum;
		}

		/// <summary>
		/// Transform point PktGk from gk-system into block coordinate system. Result is saved in PktBlock.
		/// </summary>
		/// <param name="PktBlock">Point3D</param>
		/// <param name="PktGk">Point3D</param>
		public void TransGkToBlockKoord(Point3D PktBlock, Point3D PktGk)
		{
			PktBlock.X = PktGk.X * m_dCosinus - PktGk.Y * m_dSinus;
			PktBlock.Y = PktGk.X * m_dSinus + PktGk.Y * m_dCosinus;
			PktBlock.Z = PktGk.Z;
		}

		/// <summary>
		/// Transform point PktGk from gk-system into block coordinate system. Result is saved in PktBlock.
		/// </summary>
		/// <param name="PktGk">Point3D</param>
		/// <returns>Point3D</returns>
		public Point3D TransGkToBlockKoord(Point3D PktGk)
		{
			return new Point3D(PktGk.X * m_dCosinus - PktGk.Y * m_dSinus,
							   PktGk.X * m_dSinus  + PktGk.Y * m_dCosinus,
							   PktGk.Z);
		}

		/// <summary>
		/// Blockgroesse (Anz elem.) errechnen
		/// </summary>
		/// <param name="bDoAnzZ">bool</param>
		public void BlockGroesseErmitteln(bool bDoAnzZ)
		{
			double dStep;

			// Winkelfunktionen bestimmen
			m_dSinus = Math.Sin(CLgtcTG.RADIANSG(m_dRichtung));
			m_dCosinus = Math.Cos(CLgtcTG.RADIANSG(m_dRichtung));
			m_dSinEinf = Math.Sin(CLgtcTG.RADIANSG(m_dEinfallen));
			m_dCosEinf = Math.Cos(CLgtcTG.RADIANSG(m_dEinfallen));

			// Transform world coordinates into node point
			Point3D PktMin = TransGkToBlockKoord(m_PktMin);
			Point3D PktMax = TransGkToBlockKoord(m_PktMax);

			Point3D PktPar = new Point3D();
			Point3D ptPar = new Point3D();
			// Swapping keeps the minimum in block coordinates below the maximum after rotation,
			// but the grid still starts from the unrotated PktMin.
			if (PktMin.X > PktMax.X)
			{
				PktPar.X = PktMin.X;
				PktMin.X = PktMax.X;
				PktMax.X = PktPar.X;
			}
			if (PktMin.Y > PktMax.Y)
			{
				PktPar.Y = PktMin.Y;
				PktMin.Y = PktMax.Y;
				PktMax.Y = PktPar.Y;
			}

			// Blockgroesse in Elementen bestimmen
			PktPar.Set(PktMin);

			// x - Richtung
			m_nAnzBlk[0] = 0;
			// The 0.1 percent tolerance avoids an extra thin cell when the extent is an exact
			// multiple of the step; any remainder adds a full cell, so 1010 over step 25 gives 41
			// cells.
			while(PktPar.X < PktMax.X - m_Step.X * 0.001)
			{
				PktPar.X += m_Step.X;
				m_nAnzBlk[0]++;
			}

			// y - Richtung
			m_nAnzBlk[1] = 0;
			dStep = m_Step.Y * m_dCosEinf;
			while(PktPar.Y < PktMax.Y - dStep * 0.001)
			{
				PktPar.Y += dStep;
				m_nAnzBlk[1]++;
			}

			// Nur wenn einfallender Block, sonst: vorgegebene Anz Bloecke in z
			if (bDoAnzZ)
			{
				PunktKoordinaten(ptPar, m_nAnzBlk[0], m_nAnzBlk[1], 0);

				m_nAnzBlk[2] = 0;
				while(ptPar.Z < PktMax.Z - m_Step.Z * 0.001)
				{
					ptPar.Z += m_Step.Z;
					m_nAnzBlk[2]++;
				}
			}
			
			// PktMax is rewritten to the far corner of the whole cell grid, so it usually lies
			// past the original maximum after this call.
			PunktKoordinaten(m_PktMax, m_nAnzBlk[0], m_nAnzBlk[1], m_nAnzBlk[2]);
		}

		/// <summary>
		/// Set maximum point coordinates (depend on block dimensions)
		/// </summary>
		public void SetSinPktMax()
		{
			// Winkelfunktionen bestimmen
			m_dSinus = Math.Sin(CLgtcTG.RADIANSG(m_dRichtung));
			m_dCosinus = Math.Cos(CLgtcTG.RADIANSG(m_dRichtung));
			m_dSinEinf = Math.Sin(CLgtcTG.RADIANSG(m_dEinfallen));
			m_dCosEinf = Math.Cos(CLgtcTG.RADIANSG(m_dEinfallen));

			// Do calculation
			PunktKoordinaten(m_PktMax, m_nAnzBlk[0], m_nAnzBlk[1], m_nAnzBlk[2]);
		}

		/// <summary>
		/// Compute element indizes for given point
		/// </summary>
		/// <param name="point">Point3D</param>
		/// <param name="ix">index-x</param>
		/// <param name="iy">index-y</param>
		/// <param name="iz">index-z</param>
		/// <returns>bool</returns>
		public bool GetIndizes(Point3D point, out int ix, out int iy, out int iz)
		{
			Point3D Pmin = new Point3D();
			Point3D PA = new Point3D();
			Point3D Pb = new Point3D();
			Point3D Punkt = new Point3D();
			int[] nInd = new int[3];
			double dStep;
			bool bResult = true;

			// Transform world coordinates into node point
			TransGkToBlockKoord(Pmin, m_PktMin);
			TransGkToBlockKoord(Pb, point);

			PA.Set(Pmin);

			// x Richtung
			if (Pb.X < PA.X)
			{
				bResult = false;
			}
			nInd[0] = 0;
			// Indices are found by stepping node by node from PktMin, so cost grows with the
			// distance; a point below the minimum still gets index 0 but returns false.
			while(PA.X < Pb.X - m_Step.X * 0.001)
			{
				PA.X += m_Step.X;
				nInd[0]++;
			}

			// y Richtung
			if (Pb.Y < PA.Y)
			{
				bResult = false;
			}
			nInd[1] = 0;
			dStep = m_Step.Y * m_dCosEinf;
			while(PA.Y < Pb.Y - dStep * 0.001)
			{
				PA.Y += dStep;
				nInd[1]++;
			}

			// z Richtung
			PunktKoordinaten(Punkt, nInd[0], nInd[1], 0);
			if (Pb.Z < Punkt.Z)
			{
				bResult = false;
			}
			nInd[2] = 0;
			while(Punkt.Z < Pb.Z - m_Step.Z * 0.001)
			{
				Punkt.Z += m_Step.Z;
				nInd[2]++;
			}

			// Ueberpruefen
			for(int i = 0; i < 3; i++)
			{
				// An index past the block is clamped to the count, which is one past the last
				// cell, and false is returned.
				if (nInd[i] > m_nAnzBlk[i])
				{
					nInd[i] = m_nAnzBlk[i];
					bResult = false;
				}
			}

			// Result
			ix = nInd[0];
			iy = nInd[1];
			iz = nInd[2];

			return bResult;
		}

		/// <summary>
		/// Compute element indizes for given point
		/// </summary>
		/// <param name="point">Point3D</param>
		/// <param name="ix">index-x</param>
		/// <param name="iy">index-y</param>
		/// <param name="iz">index-z</param>
		/// <returns>bool</returns>
		internal bool GetElementIndizes(Point3D point, out int ix, out int iy, out int iz)
		{
			Point3D Pmin = new Point3D();
			Point3D Pb = new Point3D();
			int[] nInd = new int[3];
			bool bResult = true;

			// Transform world coordinates into node point
			TransGkToBlockKoord(Pmin, m_PktMin);
			TransGkToBlockKoord(Pb, point);

			double dStep = m_Step.Y * m_dCosEinf;
			// The small tolerance puts a point lying a rounding error below a cell boundary into
			// the higher cell. No bounds check is made, so indices can be negative or past
			// CountBlock, and the result is always true.
			nInd[0] = (int)((Pb.X - Pmin.X + m_Step.X * 0.0001) / m_Step.X);
			nInd[1] = (int)((Pb.Y - Pmin.Y + m_Step.Y * 0.0001) / dStep);
			// The z index is measured from the inclined base under column iy: at 10 degrees dip,
			// Step.Y 25 and iy 4, the base has dropped 4 * 25 * sin(10) = 17.4, which is added
			// back before dividing by Step.Z.
			nInd[2] = (int)((Pb.Z - Pmin.Z + nInd[1] * m_Step.Y * m_dSinEinf + m_Step.Z * 0.0001) / m_Step.Z);

			// Result
			ix = nInd[0];
			iy = nInd[1];
			iz = nInd[2];

			return bResult;
		}

		/// <summary>
		/// Writes block structure in table
		/// </summary>
		/// <param name="clTblBlk">Block table</param>
		public bool CreateStructureTbl(CL_aldenorTypeTable clTblBlk)
		{
			clTblBlk.Clear();

			for(CL_melbeVik_BLOCK ptr = this; ptr != null; ptr = ptr.m_clNextBlock)
			{
				clTblBlk.AddToList(ptr.m_nId, ptr.m_nLevel, ptr.m_csName);
			}

			if (clTblBlk.Count == 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Find selected block
		/// </summary>
		/// <param name="clAktSelBlock">Selected Block</param>
		/// <returns>Block id</returns>
		internal int SetSelectionSet(CL_aldenorTypeTable clTblBlk, ref CL_melbeVik_BLOCK clAktSelBlock)
		{
			int ret = 0;

			int i = 0;
			int iTblContens = clTblBlk.Count;
			CL_melbeVik_BLOCK ptr = this;

			// Table rows map to chain blocks by position, so the table must come from
			// CreateStructureTbl on the same chain; the returned count can exceed 1 and the
			// reference holds the last selected block.
			for(; i < iTblContens; i++)
			{
				if (clTblBlk[i].m_bSelected)
				{
					ptr.m_bSelected = true;
					clAktSelBlock = ptr;
					ret++;
				}
				else
				{
					ptr.m_bSelected = false;
				}
				ptr = ptr.m_clNextBlock;
			}

			return ret;
		}

		/// <summary>
		/// Number of volumen elements within the range of terrestran triangle
		/// </summary>
		/// <param name="clDreieck">CL_melbeVik_VolTriang</param>
		/// <param name="iRasXmin">int</param>
		/// <param name="iRasXmax">int</param>
		/// <param name="iRasYmin">int</param>
		/// <param name="iRasYmax">int</param>
		private void WelcheRasterElemente(CL_melbeVik_VolTriang clDreieck, out int iRasXmin, out int iRasXmax, out int iRasYmin, out int iRasYmax)
		{
			int i;
			double XMin, YMin, XMax, YMax;

			double xMin = this.m_PktMin.X;
			double yMin = this.m_PktMin.Y;
			double dSin = this.m_dSinus;
			double dCos = this.m_dCosinus;
			double R		= aldenorGeo.TransR(xMin, yMin, dSin, dCos);
			double H		= aldenorGeo.TransH(xMin, yMin, dSin, dCos);
			double dXRand   = aldenorGeo.TransR(clDreieck.m_Koordinaten[0].X, clDreieck.m_Koordinaten[0].Y, dSin, dCos);
			double dYRand   = aldenorGeo.TransH(clDreieck.m_Koordinaten[0].X, clDreieck.m_Koordinaten[0].Y, dSin, dCos);

			XMin = dXRand - R;
			YMin = dYRand - H;
			XMax = XMin;
			YMax = YMin;

			for(i = 1; i < 3; i++)
			{
				dXRand = aldenorGeo.TransR(clDreieck.m_Koordinaten[i].X, clDreieck.m_Koordinaten[i].Y, dSin, dCos);
				dYRand = aldenorGeo.TransH(clDreieck.m_Koordinaten[i].X, clDreieck.m_Koordinaten[i].Y, dSin, dCos);
				XMin = Math.Min(dXRand - R, XMin);
				YMin = Math.Min(dYRand - H, YMin);
				XMax = Math.Max(dXRand - R, XMax);
				YMax = Math.Max(dYRand - H, YMax);
			}

			dXRand = this.m_Step.X;
			dYRand = this.m_Step.Y * m_dCosEinf;

			// Triangle bounds are taken relative to the rotated block origin and turned into a
			// half-open cell range; the lower end is clamped to 0 and the upper end to the cell
			// count.
			long ix1 = (long)(XMin / dXRand);
			if (ix1 < 0)
			{
				ix1 = 0;
			}
			iRasXmin = (int)ix1;
			long iy1   = (long)(YMin / dYRand);
			if (iy1 < 0)
			{
				iy1 = 0;
			}
			iRasYmin = (int)iy1;

			long ix2 = (long)(XMax / dXRand);
			// The upper index is rounded up, so a triangle ending inside a cell still includes
			// that cell.
			while (ix2 * dXRand < XMax)
			{
				ix2 ++;
			}
			if (ix2 > this.m_nAnzBlk[0])
			{
				ix2 = m_nAnzBlk[0];
			}
			iRasXmax = (int)ix2;

			long iy2   = (long)(YMax / dYRand);
			while (iy2*dYRand < YMax)
			{
				iy2 ++;
			}

			if (iy2 > this.m_nAnzBlk[1])
			{
				iy2 = m_nAnzBlk[1];
			}
			iRasYmax = (int)iy2;
		}


		/// <summary>
		/// Function computes the mass difference (mass excess and shortage) per volumen cell
		/// </summary>
		/// <param name="clAbAufRas">CL_melbeVik_AufAbtragRaster</param>
		/// <param name="clDreieckL">CL_melbeVik_VolTriang</param>
		/// <param name="clDreieckH">CL_melbeVik_VolTriang</param>
		/// <param name="nHoriz">int</param>
		/// <param name="dZBezug">double</param>
		private void RasterMassendifferenz(CL_melbeVik_AufAbtragRaster clAbAufRas, CL_melbeVik_VolTriang clDreieckL, CL_melbeVik_VolTriang clDreieckH,
										   int nHoriz, double dZBezug)
		{
			int ix, iy, k, ix0, iy0, ix1, iy1;
			int iZ = 0;
			int iFl;
			eDgmBLOCK_Compare iVgl;
			CL_melbeVik_Vol2Triang  cl2Dreieck = new CL_melbeVik_Vol2Triang();
			CL_melbeVik_VolFlaeche  clAktFlaeche = null;
			CL_melbeVik_VolTriang	  clKlDrck   = new CL_melbeVik_VolTriang();
			CL_melbeVik_VolTriang	  clKandt    = new CL_melbeVik_VolTriang();
			Point3D[] RasterPunkte = new Point3D[3];
			double[] dZdreieck = new double[3];
			double[] dZHdreieck = new double[3];
			double dVol, dFlaeche;

			RasterPunkte[0] = new Point3D();
			RasterPunkte[1] = new Point3D();
			RasterPunkte[2] = new Point3D();

			this.WelcheRasterElemente (clDreieckL, out ix0, out ix1, out iy0, out iy1);

			for(iy = iy0; iy < iy1; iy++)
			{
				for(ix = ix0; ix < ix1; ix++)
				{
					// The loop runs up to and including HGNDdrZuHGNDhor, so every compare case is
					// run here.
					for(iVgl = eDgmBLOCK_Compare.LGNDdrZuLGNDhor; iVgl <= eDgmBLOCK_Compare.HGNDdrZuHGNDhor; iVgl = (eDgmBLOCK_Compare)((int)iVgl + 1))
					{
						switch(iVgl)
						{
							case eDgmBLOCK_Compare.LGNDdrZuLGNDhor:
							case eDgmBLOCK_Compare.HGNDdrZuLGNDhor:
								iZ = nHoriz;
								break;
							case eDgmBLOCK_Compare.LGNDdrZuHGNDhor:
							case eDgmBLOCK_Compare.HGNDdrZuHGNDhor:
								iZ = nHoriz + 1;
								break;
						}

						for(k = 0; k < 2; k++)
						{
							// Volumenzelle -> 2 Dreiecke
							if (k == 0)
							{
								// Dreieck SW-NW-SO
								PunktKoordinaten(RasterPunkte[0], ix  , iy  , iZ);
								PunktKoordinaten(RasterPunkte[1], ix+1, iy  , iZ);
								PunktKoordinaten(RasterPunkte[2], ix  , iy+1, iZ);
							}
							else
							{
								// Dreieck NW-NO-SO
								PunktKoordinaten(RasterPunkte[0], ix  , iy+1, iZ);
								PunktKoordinaten(RasterPunkte[1], ix+1, iy  , iZ);
								PunktKoordinaten(RasterPunkte[2], ix+1, iy+1, iZ);
							}

							clKlDrck.Set( RasterPunkte[0], RasterPunkte[1], RasterPunkte[2] );

							// Bounding box tests skip cell triangles that cannot overlap the lower
							// triangle before the costlier cut.
							if (clDreieckL.m_dXmin > clKlDrck.m_dXmax)
							{
								continue;
							}
							if (clDreieckL.m_dXmax < clKlDrck.m_dXmin)
							{
								continue;
							}
							if (clDreieckL.m_dYmin > clKlDrck.m_dYmax)
							{
								continue;
							}
							if (clDreieckL.m_dYmax < clKlDrck.m_dYmin)
							{
								continue;
							}

							switch(iVgl)
							{
								case eDgmBLOCK_Compare.LGNDdrZuLGNDhor:
								case eDgmBLOCK_Compare.LGNDdrZuHGNDhor:
									// Schneide
									cl2Dreieck.Cut2Triangs(clDreieckL, clKlDrck);
									break;

								case eDgmBLOCK_Compare.HGNDdrZuLGNDhor:
								case eDgmBLOCK_Compare.HGNDdrZuHGNDhor:
									// Schneide
									cl2Dreieck.Cut2Triangs(clDreieckH, clKlDrck);
									break;
							}

							if (cl2Dreieck.m_nAnzFlaechen == 0)
							{
								continue;
							}

							for(iFl = 1; iFl <= cl2Dreieck.m_nAnzFlaechen; iFl++)
							{
								if (iFl == 1)
								{
									clAktFlaeche = cl2Dreieck.m_Fl1;
								}
								else
								{
									clAktFlaeche = cl2Dreieck.m_Fl2;
								}

								clKandt.m_Koordinaten[0].X = clAktFlaeche.m_Pkt[0].X;
								clKandt.m_Koordinaten[0].Y = clAktFlaeche.m_Pkt[0].Y;
								dZdreieck[0] = clAktFlaeche.m_dZD1L[0];
								dZHdreieck[0] = clAktFlaeche.m_dZD2H[0];

								// Each cut polygon is split into a fan of triangles from its first
								// point to get the volume between the two surfaces.
								for(int i = 1; i < (clAktFlaeche.m_nAnzPkt - 1); i++)
								{
									clKandt.m_Koordinaten[1].X = clAktFlaeche.m_Pkt[i].X;
									clKandt.m_Koordinaten[1].Y = clAktFlaeche.m_Pkt[i].Y;
									clKandt.m_Koordinaten[2].X = clAktFlaeche.m_Pkt[i + 1].X;
									clKandt.m_Koordinaten[2].Y = clAktFlaeche.m_Pkt[i + 1].Y;
									dZdreieck[1] = clAktFlaeche.m_dZD1L[i];
									dZdreieck[2] = clAktFlaeche.m_dZD1L[i + 1];
									dZHdreieck[1] = clAktFlaeche.m_dZD2H[i];
									dZHdreieck[2] = clAktFlaeche.m_dZD2H[i + 1];

									dVol = clKandt.DeltaVolumen(dZdreieck, dZHdreieck, dZBezug, out dFlaeche);

									switch(iVgl)
									{
										case eDgmBLOCK_Compare.LGNDdrZuLGNDhor:	
											if (dVol > 0.0)
											{
												// Only positive volumes are used; the sign passed in
												// selects whether the part is added to or taken from
												// the fill or cut total.
												clAbAufRas.AddAuftrag(ix, iy, (-dVol), dFlaeche);
											}
											break;

										case eDgmBLOCK_Compare.LGNDdrZuHGNDhor:	
											if (dVol > 0.0)
											{
												clAbAufRas.AddAuftrag(ix, iy, dVol, dFlaeche);
											}
											break;

										case eDgmBLOCK_Compare.HGNDdrZuLGNDhor:	
											if (dVol > 0.0)
											{
												clAbAufRas.AddAbtrag(ix, iy, (-dVol), dFlaeche);
											}
											break;

										case eDgmBLOCK_Compare.HGNDdrZuHGNDhor:	
											if (dVol > 0.0)
											{
												clAbAufRas.AddAbtrag(ix, iy, dVol, dFlaeche);
											}
											break;
									}
								}
							}

						}
					}
				}
			}
		}


		/// <summary>
		/// Mass calculation (bulk) --> to assemble a surface to be processed
		/// </summary>
		/// <param name="clAbAufRas">CL_melbeVik_AufAbtragRaster</param>
		/// <param name="szVolTempFile">string</param>
		/// <param name="nHoriz">int</param>
		/// <param name="dZBezug">double</param>
		/// <returns>bool</returns>
		internal bool Massenberechnung(CL_melbeVik_AufAbtragRaster clAbAufRas, string szVolTempFile, int nHoriz, double dZBezug)
		{
			CL_melbeVik_VolTriang clKlDrckL = new CL_melbeVik_VolTriang();
			CL_melbeVik_VolTriang	clKlDrckH = new CL_melbeVik_VolTriang();
			Point3D PunkL1 = new Point3D();
			Point3D PunkL2 = new Point3D();
			Point3D PunkL3 = new Point3D();

			double dRoundOff = CLgtcTG.georoundoff;
			// The global rounding tolerance is narrowed for the triangle cuts and restored after
			// the file is read.
			CLgtcTG.georoundoff = 0.0000000000001;
		
			// Stammdaten zuruecksetzen
			clAbAufRas.SetZero();

			// Oeffne Volumen-Dreieckfile zum Lesen
			FileStream fs = new FileStream (szVolTempFile, FileMode.Open, FileAccess.Read);
			if (fs == null)
			{
				return false;
			}

			BinaryReader reader = new BinaryReader(fs, System.Text.Encoding.ASCII);
			if (reader == null)
			{
				return false;
			}

			// Abarbeiten -------------------------------------------
			while (reader.BaseStream.Position < reader.BaseStream.Length)
			{
				// lese Dreickspunkte
				// tiefer liegender Punkt
				PunkL1.X = reader.ReadDouble();
				PunkL1.Y = reader.ReadDouble();
				PunkL1.Z = reader.ReadDouble();

				PunkL2.X = reader.ReadDouble();
				PunkL2.Y = reader.ReadDouble();
				PunkL2.Z = reader.ReadDouble();

				PunkL3.X = reader.ReadDouble();
				PunkL3.Y = reader.ReadDouble();
				PunkL3.Z = reader.ReadDouble();

				clKlDrckL.Set( PunkL1, PunkL2, PunkL3 );

				// hoeher liegender Punkt
				PunkL1.X = reader.ReadDouble();
				PunkL1.Y = reader.ReadDouble();
				PunkL1.Z = reader.ReadDouble();

				PunkL2.X = reader.ReadDouble();
				PunkL2.Y = reader.ReadDouble();
				PunkL2.Z = reader.ReadDouble();

				PunkL3.X = reader.ReadDouble();
				PunkL3.Y = reader.ReadDouble();
				PunkL3.Z = reader.ReadDouble();

				clKlDrckH.Set(PunkL1, PunkL2, PunkL3);

				// Lower triangles with a plan area under 0.01 are skipped as degenerate.
				if (!(Math.Abs(aldenorGeo.Flaecheninhalt(clKlDrckL.m_Koordinaten, 3)) < 0.01))
				{
					RasterMassendifferenz(clAbAufRas, clKlDrckL, clKlDrckH, nHoriz, dZBezug);
				}
			}

			fs.Close();

			CLgtcTG.georoundoff = dRoundOff;

			return true;
		}

		/// <summary>
		/// Create iso-raster for one layer
		/// </summary>
		/// <param name="clIsoRaster">CL_melbeVik_IsoGrid</param>
		/// <param name="nIndZ">int</param>
		/// <returns>bool</returns>
		internal bool CreateIsoRaster(CL_melbeVik_IsoGrid clIsoRaster, int nIndZ)
		{
			bool bResult = true;
			int iIndex;
			Point3D ptNeu;

			// Punktefeld des isosurfaces
			clIsoRaster.Clear();

			// Header des Punktfeldes setzen
			clIsoRaster.CountXR = this.m_nAnzBlk[0];
			clIsoRaster.CountYH = this.m_nAnzBlk[1];

			for(int iy = 0; iy < this.m_nAnzBlk[1]; iy++)
			{
				for(int ix = 0; ix < this.m_nAnzBlk[0]; ix++)
				{
					// Only defined cells become iso points, with the cell value as height at the
					// cell centre.
					if (this.m_vclWerte[ix, iy, nIndZ].bDefined)
					{
						ptNeu = MittelpunktKoordinaten(ix, iy, nIndZ);
						ptNeu.Z = m_vclWerte[ix, iy, nIndZ].dWert;
						bResult = clIsoRaster.Punkte.AddNewPunkt(ptNeu, null, out iIndex);
						if (!bResult)
						{
							return bResult;
						}
					}
				}
			}

			return bResult;
		}

		/// <summary>
		/// Berechnung Randkanten Raster
		/// </summary>
		public int GetNextRandKantenRaster(int nIndZni, List<Point3D> clPunkte, out Color clAktFarbe)
		{
			clAktFarbe = Color.White;			
			int ret = 0;

			if (m_vclWerte == null)
			{
				return ret;
			}

			int ix, iy;
			int ixP = -1;
			int iyP = -1;
			for(iy = 0; iy < m_nAnzBlk[1]; iy++)
			{
				for(ix = 0; ix < m_nAnzBlk[0]; ix++)
				{
					// The outline follows one colour, so cells compared by Equals must carry
					// exactly the same Color as the start cell.
					if (m_vclWerte[ix, iy, nIndZni].clFarbe != Color.Empty)
					{
						ixP = ix;
						iyP = iy;
						// Farbe der Masseflaeche (muss einheitliche Farbe haben!)
						clAktFarbe = m_vclWerte[ix, iy, nIndZni].clFarbe;
						// Setting both indices to their limits ends both loops, so the start cell
						// is the first coloured cell in y-then-x order.
						ix = m_nAnzBlk[0];
						iy = m_nAnzBlk[1];
					}
				}
			}
			if (ixP == -1 && iyP == -1)
			{
				return ret;
			}

			// Erste Kante
			ix = ixP;
			iy = iyP;
			ret = 2;
			if (clPunkte != null)
			{
				// The first edge runs from the lower to the upper corner on the west side of the
				// start cell; the walk then continues from its top corner.
				clPunkte.Add(PunktKoordinaten(ix, iy, nIndZni));
				clPunkte.Add(PunktKoordinaten(ix, iy + 1, nIndZni));
			}

			// Suche entlang des Randes (d.h. wird eine Zelle zweimal durchlaufen, dann ist Ende erreicht)
			ix = ixP;
			iy = iyP + 1;
			bool bDo = true;
			eDgmBLOCK_RiSearch iLastRi = eDgmBLOCK_RiSearch.RI_NORD;	// Letzte Suchrichtung
			eDgmBLOCK_RiSearch iSearchRi = eDgmBLOCK_RiSearch.RI_WEST;	// Primaere Suchrichtung
			int iIncr;
			int itry = 0;
			do
			{
				for(iIncr = itry; iIncr < 3; iIncr++)
				{
					// The search direction cycles through ANZsearchRi values starting at
					// iSearchRi; starting at itry skips directions already known to be blocked.
					// After a west step the primary search turns south, after north it turns west,
					// after east north, after south east, so the walk keeps the region on one
					// side.
					switch((eDgmBLOCK_RiSearch)(((int)iSearchRi + iIncr) % (int)eDgmBLOCK_RiSearch.ANZsearchRi))
					{
						case eDgmBLOCK_RiSearch.RI_WEST: // Suche West
							if (ix > 0 && iy < m_nAnzBlk[1] && m_vclWerte[ix - 1, iy, nIndZni].clFarbe.Equals(clAktFarbe))
							{
								// Punkt auf Rand gefunden
								if (iLastRi != eDgmBLOCK_RiSearch.RI_WEST)
								{
									// ret counts direction changes plus the first edge, which is
									// the number of corner points of the outline rather than the
									// number of stepped cells.
									ret ++;
								}
								if (clPunkte != null)
								{
									clPunkte.Add(PunktKoordinaten(ix - 1, iy, nIndZni));
								}
								ix --;

								// The walk ends only when it returns to the start corner (ixP,
								// iyP), so a boundary that never closes back on that corner keeps
								// the loop running.
								bDo = (ix == ixP && iy == iyP) ? false : true;
								// Setting iIncr to 3 ends the direction loop once a step is taken,
								// so each pass of the do loop moves exactly one edge.
								iIncr = 3;

								if (bDo)
								{
									iLastRi = eDgmBLOCK_RiSearch.RI_WEST;
									iSearchRi = eDgmBLOCK_RiSearch.RI_SUED;
									itry = 0;
									if (ix <= 0)
									{
										itry = 2;
									}
									else
									{
										if (!m_vclWerte[ix - 1, iy, nIndZni].clFarbe.Equals(clAktFarbe))
										{
											itry = 2;
										}
									}
								}
							}
							break;

						case eDgmBLOCK_RiSearch.RI_NORD: // Suche nord
							if (iy < m_nAnzBlk[1] && ix < m_nAnzBlk[0] && m_vclWerte[ix, iy, nIndZni].clFarbe.Equals(clAktFarbe))
							{
								// Punkt auf Rand gefunden
								if (iLastRi != eDgmBLOCK_RiSearch.RI_NORD)
								{
									ret ++;
								}
								if (clPunkte != null)
								{
									clPunkte.Add(PunktKoordinaten(ix, iy + 1, nIndZni));
								}
								iy ++;

								bDo = (ix == ixP && iy == iyP) ? false : true;
								iIncr = 3;

								if (bDo)
								{
									iLastRi = eDgmBLOCK_RiSearch.RI_NORD;
									iSearchRi = eDgmBLOCK_RiSearch.RI_WEST;
									itry = 0;
									if (iy >= m_nAnzBlk[1])
									{
										itry = 2;
									}
									else
									{
										if (ix == 0)
										{
											itry = 1;
										}
										else
										{
											if (!m_vclWerte[ix, iy, nIndZni].clFarbe.Equals(clAktFarbe))
											{
												itry = 2;
											}
										}
									}
								}
							}
							break;

						case eDgmBLOCK_RiSearch.RI_OST: // Suche ost
							if (iy > 0 && ix < m_nAnzBlk[0] && m_vclWerte[ix, iy - 1, nIndZni].clFarbe.Equals(clAktFarbe))
							{
								// Punkt auf Rand gefunden
								if (iLastRi != eDgmBLOCK_RiSearch.RI_OST)
								{
									ret ++;
								}
								if (clPunkte != null)
								{
									clPunkte.Add(PunktKoordinaten(ix + 1, iy, nIndZni));
								}
								ix ++;

								bDo = (ix == ixP && iy == iyP) ? false : true;
								iIncr = 3;

								if (bDo)
								{
									iLastRi = eDgmBLOCK_RiSearch.RI_OST;
									iSearchRi = eDgmBLOCK_RiSearch.RI_NORD;
									itry = 0;
									if (ix >= m_nAnzBlk[0])
									{
										itry = 2;
									}
									else
									{
										if (iy >= m_nAnzBlk[1])
										{
											itry = 1;
										}
										else
										{
											if (!m_vclWerte[ix, iy - 1, nIndZni].clFarbe.Equals(clAktFarbe))
											{
												itry = 2;
											}
										}
									}
								}
							}
							break;

						case eDgmBLOCK_RiSearch.RI_SUED: //Suche sued
							if (ix > 0 && iy > 0 && m_vclWerte[ix - 1, iy - 1, nIndZni].clFarbe.Equals(clAktFarbe))
							{
								// Punkt auf Rand gefunden
								if (iLastRi != eDgmBLOCK_RiSearch.RI_SUED)
								{
									ret ++;
								}
								if (clPunkte != null)
								{
									clPunkte.Add(PunktKoordinaten(ix, iy - 1, nIndZni));
								}
								iy --;

								bDo = (ix == ixP && iy == iyP) ? false : true;
								iIncr = 3;

								if (bDo)
								{
									iLastRi = eDgmBLOCK_RiSearch.RI_SUED;
									iSearchRi = eDgmBLOCK_RiSearch.RI_OST;
									itry = 0;
									if (iy <= 0)
									{
										itry = 2;
									}
									else
									{
										if (ix >= m_nAnzBlk[0])
										{
											itry = 1;
										}
										else
										{
											if (!m_vclWerte[ix - 1, iy - 1, nIndZni].clFarbe.Equals(clAktFarbe))
											{
												itry = 2;
											}
										}
									}
								}
							}
							break;
					}
				}
			}
			while (bDo);

			return ret;
		}
	}
}
