/*
 * Binds the base GeoStat calculation to a drawing document. The constructor hands the application
 * object to the CL_melbeVik_GeoStat base and keeps the vdDocument in m_clVdDocument, where other
 * code in the same assembly can reach it. Calculate starts the inherited BvMuS_Calculate routine
 * with false as its only argument.
 */
using System.IO;
using aldenor.DGM;
using aldenor.VDRAW;

using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.Actions;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.Utilities;
using VectorDraw.Professional.ObjContainers;
using VectorDraw.PoolObjects;
using VectorDraw.Render;
using VectorDraw.SpatialPartition;
using VectorDraw.Rasters;
using VectorDraw.Serialize;
using VectorDraw.IO;
using VectorDraw.Generics;

using aldenor.DGM.Properties;
using aldenor.DGM_VD.Properties;

/*******************************************************************************
 * Lib         : melbeVik_AP
 * Class       : CL_dorvoVioRAW_GeoStat
 * Modul       : aldenorAV_DGMMAIN.CS
 * Function    : AUFMASS-Programme
 * Projekt-Nr. : 
 * File-Name   : MelbeVikMainStatic.CS
 * Function    : AUFMASS-Programme
 * Date        : 02.12.2014
 * Rev.-Date   : 02.12.2014
 * Parts       : 
 ******************************************************************************/

namespace aldenor.DGM_VD
{
    /**************************************************************************
    * Class    : CL_dorvoVioRAW_GeoStat
    * RuleClass: 
    * ----------------------------------------------------------------
    * Funktion: API-Class "MAIN" 
    * 
    ****ALDENOR_CLASS-HEADER-END*****************************************************/
    public class CL_dorvoVioRAW_GeoStat : CL_melbeVik_GeoStat
    {
        #region  Membervariable

        /// <summary>
        /// This field is internal, not private, so other classes in the same assembly can read or
        /// replace the document this calculation works with.
        /// </summary>
        internal vdDocument m_clVdDocument;
        private const string m_csApplicationName = "NORDWERK_DGM_AACHEN_VDRAW";      // FBZugriffsStrings
        #endregion

        #region Constructor
        /// <summary>
        /// The base constructor gets only the application object. The document is stored afterwards
        /// and is not checked for null.
        /// </summary>
        public CL_dorvoVioRAW_GeoStat(CL_melbeVik_App clDgmApp, vdDocument clVdDocument) : base(clDgmApp)
        {
            m_clVdDocument = clVdDocument;
        }

        #endregion

        #region API Calculate

        //;***********************************************************************modif***
        //;*  Function     CL_dorvoVioRAW_GeoStat.Calculate                  modif***
        //;*  Creation-Date 30.05.2021                                        modif***
        //;*  Last-Modif.  30.05.2021                                         modif***
        //;*  Return :          -    DGM PARAM ========                       modif***
        //;***********************************************************************modif***
        public void Calculate()
        {
            // This public entry point adds nothing of its own: it calls the inherited routine with
            // false.
            BvMuS_Calculate(false);
        }

        #endregion
    }
}
