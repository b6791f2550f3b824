using System;
using System.Windows.Forms;
using System.Drawing;

using aldenor.TG;
using aldenor.GEO;
using aldenor.DGM;


namespace aldenor.DGM
{
    //******************************************************************************
    /// <summary>
    /// Class CL_melbeVik_BLOCK_VOL_ATT
    /// <para>
    /// Attribute of a block of a body: a value, a colour and a flag
    /// telling whether the value has been defined.
    /// </para>
    /// </summary>
    //******************************************************************************
    public class CL_melbeVik_BLOCK_VOL_ATT
    {
        /// <summary>
        /// dWert only has a meaning when bDefined is true; a new attribute starts at 0.0, undefined
        /// and white.
        /// </summary>
        internal double dWert;   // defined value
        internal bool bDefined;  // is value defined ?
        internal Color clFarbe;   // defined colour

        /// <summary>
        /// Constructor
        /// </summary>
        public CL_melbeVik_BLOCK_VOL_ATT()
        {
            dWert = 0.0;
            bDefined = false;
            clFarbe = Color.White;
        }

        /// <summary>
        /// Defined value, e.g. density in building information model (BIM)
        /// </summary>
        public double Value
        {
            get { return dWert; }
            set { dWert = value; }
        }

        /// <summary>
        /// Color of an item of the body 
        /// </summary>
        public Color Color
        {
            get { return clFarbe; }
            set { clFarbe = value; }
        }

        /// <summary>
        /// Was the value for this block set, retrieved or modified ?
        /// The flag is needed for certain analyses (e.g. contour line computation)
        /// </summary>
        public bool Defined
        {
            // Setting Value does not set this flag; callers set it themselves.
            get { return bDefined; }
            set { bDefined = value; }
        }


    }

}
