using System;
using System.Xml.Serialization;
using System.Linq;

namespace aldenor.GEO.aldenorTools
{
    [Serializable()]
    public class CL_aldenorColor
    {
        //==G===============================================================================
        // encapsulates 32 bit ARGB color 
        //===================================================================END=G===========

        private System.Drawing.Color m_clColor;

        //==P===============================================================================
        // empty constructor - set color to black
        //
        public CL_aldenorColor()
        //===================================================================END=P===========
        {
            // XmlSerializer needs this public parameterless constructor. It creates the object and
            // then assigns Argb, so black is only seen when the XML has no Argb element.
            m_clColor = System.Drawing.Color.Black;
        }

        //==P===============================================================================
        // constructor with ARGB color initialization
        //
        // 1) nFromArgb  ... number that stores the color in 32 bit format
        //                      most significant byte = alpha, 
        //                              0 for transparent, 255 (FF) for opaque 
        //                      next byte = red,
        //                              from 255 (FF) for full red to 0 for no red
        //                      next byte = green
        //                              from 255 (FF) for full green to 0 for no green
        //                      and least significant byte = blue
        //                              from 255 (FF) for full blue to 0 for no blue
        //                      E.g.:
        //                      - White = (255, 255, 255, 255) is equal to (&HFFFFFFFF)
        //                      - Red   = (255, 255,   0,   0) is equal to (&HFFFF0000)
        //                      - Blue  = (255,   0,   0, 255) is equal to (&HFF0000FF)
        //===================================================================END=P===========
        public CL_aldenorColor (int nFromArgb)
        {
            // Black in the default constructor is itself a named color. After any setter runs, the
            // stored color becomes unnamed, while the ARGB value stays the same.
            m_clColor = System.Drawing.Color.FromArgb (nFromArgb);
        }


        //==P===============================================================================
        // constructor with color initialization as .NET class color
        //
        // 1) clFromColor  ...  .NET color, that is going to be used to initialize the class
        //===================================================================END=P===========
        public CL_aldenorColor(System.Drawing.Color clFromColor)
        {
            // Rebuilding from the packed number drops any known-color name on the argument.
            // Equality with Color is then by ARGB value only, and a named color and its plain twin
            // behave the same here.
            m_clColor = System.Drawing.Color.FromArgb (clFromColor.ToArgb ());
        }
    
        //==GA==============================================================================
        // alpha value (opacity) read / write property
        //      assigned or returned value must be from 0 to 255
        //      0 = transparent, 255 = opaque
        //================================================================END=GA========== 
        [XmlIgnore()]
        public byte Alpha
        {
            set
            {
                // Color is immutable, so changing one channel means building a new color from the
                // three kept channels. Because the parameter is a byte, it can never be outside 0
                // to 255. The same pattern is used for Red, Green and Blue.
                m_clColor = System.Drawing.Color.FromArgb(value, m_clColor.R, m_clColor.G, m_clColor.B);
            }
            get
            {
                return m_clColor.A;
            }
        }


        //==GA==============================================================================
        // red value read / write property
        //      assigned or returned value must be from 0 to 255
        //    (255, 0, 0, alpha), with alpha from 0 to 255, is pure red
        //    (0, 0, 0, alpha), with alpha from 0 to 255, is black - no red
        //================================================================END=GA==========
        [XmlIgnore()]
        public byte Red
        {
            set
            {
                // Alpha is kept from the current color. Setting Red to 0 on an opaque color gives
                // (255, 0, G, B), not a transparent one.
                m_clColor = System.Drawing.Color.FromArgb(m_clColor.A, value, m_clColor.G, m_clColor.B);
            }
            get
            {
                return m_clColor.R;
            }
        }


        //==GA==============================================================================
        // green value read / write property
        //      assigned or returned value must be from 0 to 255
        //    (0, 255, 0, alpha), with alpha from 0 to 255, is pure green
        //    (0, 0, 0, alpha), with alpha from 0 to 255, is black - no green
        //================================================================END=GA==========
        [XmlIgnore()]
        public byte Green
        {
            set
            {
                m_clColor = System.Drawing.Color.FromArgb(m_clColor.A, m_clColor.R, value, m_clColor.B);
            }
            get
            {
                return m_clColor.G;
            }
        }

        //==GA==============================================================================
        // blue value read / write property
        //      assigned or returned value must be from 0 to 255
        //    (0, 0, 255, alpha), with alpha from 0 to 255, is pure blue
        //    (0, 0, 0, alpha), with alpha from 0 to 255, is black - no blue
        //================================================================END=GA==========
        [XmlIgnore()]
        public byte Blue
        {
            set
            {
                m_clColor = System.Drawing.Color.FromArgb(m_clColor.A, m_clColor.R, m_clColor.G, value);
            }
            get
            {
                return m_clColor.B;
            }
        }


        //==GA==============================================================================
        // full 32 bit ARGB value read / write property
        //      assigned or returned value is the packed ARGB number
        //================================================================END=GA==========
        public int Argb
        {
            // Argb is the only member without XmlIgnore, so it alone carries the color through
            // XmlSerializer. Renaming it or adding XmlIgnore would make every loaded color fall
            // back to black.
            set
            {
                // Any int is valid here, and the top byte becomes alpha. An opaque color has bit
                // 31 set and is therefore negative. For example, opaque red 0xFFFF0000 is -65536,
                // and that is the number written to XML.
                m_clColor = System.Drawing.Color.FromArgb(value);
            }
            get
            {
                return m_clColor.ToArgb();
            }
        }

        
        //==GA==============================================================================
        // as .NET system color  read / write property
        //      assigned or returned value must be .NET Framework color
        //================================================================END=GA==========
        [XmlIgnore()]
        public System.Drawing.Color SysColor
        {
            set
            {
                // As in the constructor, the value is stored as a plain ARGB color without its
                // known-color name. Reading SysColor back returns an unnamed color, so
                // IsNamedColor is false even when a named color was assigned.
                m_clColor = System.Drawing.Color.FromArgb(value.ToArgb());
            }
            get
            {
                return m_clColor;
            }
        }


    }
}
