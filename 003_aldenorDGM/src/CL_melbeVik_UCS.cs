/*
 * Converts points between a user coordinate system and world coordinates with two 4x4 matrices,
 * one for each direction. A flag turns both conversions into a plain copy while the two systems
 * coincide. The text Load reads only the UCS-to-WCS matrix and derives the other by Pivot. The
 * binary loaders read the flag and both matrices in the order the matching binary save writes
 * them. Clear sets the flag back to true.
 */
using System;

using aldenor.Matrix;
using aldenor.GEO;
using aldenor.Tools;

namespace aldenor.DGM
{
    /// <summary>
    /// CL_melbeVik_UCS
    /// </summary>
    public class CL_melbeVik_UCS
    {
        /// <summary>
        /// While true, both point conversions copy the input and ignore the matrices.
        /// </summary>
        public bool m_bUcsEqualWcs;

        public CL_aldenorMatrix m_MatUcsToWcs;
        public CL_aldenorMatrix m_MatWcsToUcs;

        public CL_melbeVik_UCS()
        {
            // Dimension der UCS-Matrizen im Constructor
            m_MatUcsToWcs = new CL_aldenorMatrix(4, 4);
            m_MatWcsToUcs = new CL_aldenorMatrix(4, 4);
            Clear();
        }

        /// <summary>
        /// return clone of this instance
        /// </summary>
        /// <returns></returns>
        public CL_melbeVik_UCS Clone()
        {
            // The flag is copied together with both matrices.
            CL_melbeVik_UCS clUCS = new()
            {
                m_bUcsEqualWcs = m_bUcsEqualWcs,
                m_MatUcsToWcs = m_MatUcsToWcs.Copy(),
                m_MatWcsToUcs = m_MatWcsToUcs.Copy()
            };

            return clUCS;
        }
        public void Clear()
        {
            m_bUcsEqualWcs = true;

            m_MatUcsToWcs.Clear();
            m_MatWcsToUcs.Clear();
        }
        /// <summary>
        /// The first argument receives the result and the second is the input. The point is
        /// extended to the column (x, y, z, 1), so a translation held in the matrix is applied too.
        /// </summary>
        public void PktUcsToWcs(aldenor.GEO.Point3D PktWcs, aldenor.GEO.Point3D PktUcs)
        {
            if (m_bUcsEqualWcs == true)
            {
                PktWcs.Set(PktUcs);
                return;
            }
            double[] PktSpaltenVektorUcs = new double[4];
            PktSpaltenVektorUcs[0] = PktUcs.X;
            PktSpaltenVektorUcs[1] = PktUcs.Y;
            PktSpaltenVektorUcs[2] = PktUcs.Z;
            PktSpaltenVektorUcs[3] = 1;

            double[] PktSpaltenVektorWcs = m_MatUcsToWcs.Multiply(PktSpaltenVektorUcs);
            PktWcs.Set(PktSpaltenVektorWcs);
        }

        /// <summary>
        /// Mirrors PktUcsToWcs with the WCS-to-UCS matrix; here too the output point comes first.
        /// </summary>
        public void PktWcsToUcs(aldenor.GEO.Point3D PktUcs, aldenor.GEO.Point3D PktWcs)
        {
            if (m_bUcsEqualWcs == true)
            {
                PktUcs.Set(PktWcs);
                return;
            }
            double[] PktSpaltenVektorWcs = new double[4];
            PktSpaltenVektorWcs[0] = PktWcs.X;
            PktSpaltenVektorWcs[1] = PktWcs.Y;
            PktSpaltenVektorWcs[2] = PktWcs.Z;
            PktSpaltenVektorWcs[3] = 1;

            double[] PktSpaltenVektorUcs = m_MatWcsToUcs.Multiply(PktSpaltenVektorWcs);
            PktUcs.Set(PktSpaltenVektorUcs);
        }

        public bool Load(string csFileName)
        {
            System.IO.StreamReader streamIn = new(csFileName);
            if (streamIn == null)
            {
                Clear();
                return false;
            }
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    // A file with fewer than 16 lines gives null here; Replace then throws, and
                    // the catch clears the UCS and returns false.
                    string temp = streamIn.ReadLine();
                    // Commas become dots before parsing with the invariant culture, so a file
                    // written with either decimal separator parses.
                    try
                    {
                        temp = temp.Replace(",", ".");
                        m_MatUcsToWcs[i, j] = double.Parse(temp, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        streamIn.Close();
                        Clear();
                        return false;
                    }
                }
            }
            streamIn.Close();
            double dDeterminante = 0;
            double dHilfe = 0;
            //Invertieren der Matrix
            if (m_MatUcsToWcs.Pivot(m_MatWcsToUcs, ref dDeterminante, ref dHilfe) != 0)
            {
                Clear();
                return false;
            }
            // The flag is cleared after any successful text load, even for an identity matrix, so
            // conversions then go through the matrices.
            m_bUcsEqualWcs = false;
            return true;
        }
        internal bool Load_V3(System.IO.BinaryReader clReader)
        {
            int nUcsEqualWcs = clReader.ReadInt32();
            // Only the exact value 1 means the systems coincide; any other integer counts as
            // false.
            m_bUcsEqualWcs = (nUcsEqualWcs == 1);

            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    // Values are read column by column, in the order Save_V3 writes them, so a
                    // round trip keeps each entry in place. A short stream makes ReadDouble throw;
                    // it does not return false.
                    m_MatUcsToWcs[j, i] = clReader.ReadDouble();
                }
            }
            for (int k = 0; k < 4; ++k)
            {
                for (int kk = 0; kk < 4; ++kk)
                {
                    m_MatWcsToUcs[kk, k] = clReader.ReadDouble();
                }
            }
            return true;
        }
        public bool Load(System.IO.BinaryReader clReader)
        {
            // Same layout as Load_V3, except that the flag is a single boolean byte: this stream
            // takes 257 bytes, the V3 stream 260.
            m_bUcsEqualWcs = clReader.ReadBoolean();
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    m_MatUcsToWcs[j, i] = clReader.ReadDouble();
                }
            }
            for (int n = 0; n < 4; ++n)
            {
                for (int nn = 0; nn < 4; ++nn)
                {
                    m_MatWcsToUcs[nn, n] = clReader.ReadDouble();
                }
            }
            return true;
        }
        public bool Save(string csFileName)
        {
            System.IO.StreamWriter streamOut = new(csFileName);
            if (streamOut == null)
            {
                return false;
            }
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    // Only the UCS-to-WCS matrix is written, row by row with one value per line,
                    // and Load rebuilds the other matrix from it. ToString follows the current
                    // culture, and Load turns commas into dots before parsing.
                    streamOut.WriteLine(m_MatUcsToWcs[i, j].ToString());
                }
            }
            streamOut.Close();
            return true;
        }
        internal void Save_V3(System.IO.BinaryWriter clWriter)
        {
            int nUcsEqualWcs = m_bUcsEqualWcs ? 1 : 0;

            clWriter.Write(nUcsEqualWcs);
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    clWriter.Write(m_MatUcsToWcs[j, i]);
                }
            }
            for (int k = 0; k < 4; ++k)
            {
                for (int kk = 0; kk < 4; ++kk)
                {
                    clWriter.Write(m_MatWcsToUcs[kk, k]);
                }
            }
        }
        internal void Save(System.IO.BinaryWriter clWriter)
        {
            clWriter.Write(m_bUcsEqualWcs);
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    clWriter.Write(m_MatUcsToWcs[j, i]);
                }
            }
            for (int n = 0; n < 4; ++n)
            {
                for (int nn = 0; nn < 4; ++nn)
                {
                    clWriter.Write(m_MatWcsToUcs[nn, n]);
                }
            }
        }
    }
}
