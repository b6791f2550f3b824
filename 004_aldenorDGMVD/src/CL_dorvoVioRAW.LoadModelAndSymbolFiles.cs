/*
 * Builds this object's terrain model from the open drawing: triangles from 3D faces, whole models
 * from polyfaces, and a named model's boundary and break lines from tagged figures. It also offers
 * a dialog that loads a model from the drawing or from a file, and it resolves point-symbol files
 * and places their labels. Each drawing import fills a temporary named selection, works through
 * it, and removes that selection again in a finally block, so the name "3D_Faces" is free for the
 * next call. Clear() runs before anything is added, so every load replaces the previous model.
 * Results come back as DGM_Result codes, and bool wrappers reduce those codes to success or
 * failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

using aldenor.DGM;
using aldenor.GEO;
using aldenor.VDRAW;

namespace aldenor.DGM_VD
{
  public partial class CL_dorvoVioRAW : CL_melbeVik
  {
    #region LaderDgm

    public bool Load_3DFacesEX(string csAktEnvPath)
    {
      // Zeichnungs-Directory filtern
      vdSelection clSelection = m_clVdDocument.Selections.Add("3D_Faces");
      vdFilterObject clVdFilter = new vdFilterObject();
      clVdFilter.Types.AddItem("vd3DFace");
      clSelection.FilterSelect(clVdFilter);

      try
      {
        // Dreieck-Import auf 3D-Faces bezogen
        Clear();

        // im Selection-Satz die unterschiedlichen Layer ermitteln
        List<string> alLayer = new List<string>();
        vd3DFace clVd3DFace;
        // One pass collects each distinct layer name, in the order it is first met, so the user
        // can be offered a choice of layers.
        for (int i = 0; i < clSelection.Count; i++)
        {
          clVd3DFace = (vd3DFace)clSelection[i];
          if (!alLayer.Contains(clVd3DFace.Layer.Name))
            alLayer.Add(clVd3DFace.Layer.Name);
        }

        if (alLayer.Count == 0)
          return false; // 3D-Faces nicht vorhanden

        string csVDK_SelectedLayer = string.Empty;
        // A single layer is taken without asking. Only two or more layers open the selection
        // dialog, and cancelling it returns false with the model already cleared.
        if (alLayer.Count > 1)
        {
          // mehr als 1 Layer -> Liste zum aussuchen
          DialogResult eDR;
          FRM_melbeVik_Import_3DFaces clFrmImport3DFaces;
          clFrmImport3DFaces = new FRM_melbeVik_Import_3DFaces(this, csAktEnvPath, alLayer);
          eDR = clFrmImport3DFaces.ShowDialog();
          if (eDR != DialogResult.OK)
            return false;  // User-Abbruch

          csVDK_SelectedLayer = clFrmImport3DFaces.SelectedLayer;
        }
        else
        {
          // gefundenen Layer übernehmen
          csVDK_SelectedLayer = alLayer[0];
        }

        Point3D clPunkt = null;
        int nIndPunkt = -1;
        int[] anPunkte = new int[4];

        // Second pass: only faces on the chosen layer become triangles. Each face gives exactly
        // one triangle from its first three vertices, and any fourth vertex is not read.
        for (int i = 0; i < clSelection.Count; i++)
        {
          clVd3DFace = (vd3DFace)clSelection[i];
          if (clVd3DFace.Layer.Name.Equals(csVDK_SelectedLayer))
          {
            for (int iPkt = 0; iPkt < 3; iPkt++)
            {
              clPunkt = new Point3D(clVd3DFace.VertexList[iPkt].x, clVd3DFace.VertexList[iPkt].y, clVd3DFace.VertexList[iPkt].z);
              // Vertices within 0.01 of an existing point reuse that point's index, so
              // neighbouring faces share corners. For example, (10, 20, 5) on one face and
              // (10.005, 20, 5) on the next resolve to the same point.
              if (Punkte.PunktExistiert(clPunkt, 0.01, out nIndPunkt))
                anPunkte[iPkt] = nIndPunkt;
              else
              {
                Punkte.AddNewPunkt(clPunkt, null, out nIndPunkt);
                anPunkte[iPkt] = nIndPunkt;
              }
            }

            // Dreieck hinzufügen
            this.AddDreieck(anPunkte[0], anPunkte[1], anPunkte[2]);
          }
        }
      }
      finally
      {
        m_clVdDocument.Selections.RemoveItem(clSelection);
      }
      return true;
    }

    /// <summary>
    /// Same import as Load_3DFacesEX, with three differences. The layer dialog opens even when
    /// there is only one layer, an empty layer list is not treated as a failure, and the model is
    /// saved once the selection has been released.
    /// </summary>
    public bool Load_3DFaces(string csAktEnvPath)
    {
      // Zeichnungs-Directory filtern
      vdSelection clSelection = m_clVdDocument.Selections.Add("3D_Faces");
      vdFilterObject clVdFilter = new vdFilterObject();
      clVdFilter.Types.AddItem("vd3DFace");
      clSelection.FilterSelect(clVdFilter);

      try
      {
        // Dreieck-Import auf 3D-Faces bezogen
        Clear();

        // im Selection-Satz die unterschiedlichen Layer ermitteln
        List<string> alLayer = new List<string>();
        vd3DFace clVd3DFace;
        for (int i = 0; i < clSelection.Count; i++)
        {
          clVd3DFace = (vd3DFace)clSelection[i];
          if (!alLayer.Contains(clVd3DFace.Layer.Name))
            alLayer.Add(clVd3DFace.Layer.Name);
        }

        // Liste zum aussuchen
        FRM_melbeVik_Import_3DFaces clFrmImport3DFaces;
        clFrmImport3DFaces = new FRM_melbeVik_Import_3DFaces(this, csAktEnvPath, alLayer);
        DialogResult eDR = clFrmImport3DFaces.ShowDialog();
        if (eDR != DialogResult.OK)
        {
          // User-Abbruch
          return false;
        }

        Point3D clPunkt = null;
        int nIndPunkt = -1;
        int[] anPunkte = new int[4];
        string csVDK_SelectedLayer = clFrmImport3DFaces.SelectedLayer;

        for (int i = 0; i < clSelection.Count; i++)
        {
          clVd3DFace = (vd3DFace)clSelection[i];
          if (clVd3DFace.Layer.Name.Equals(csVDK_SelectedLayer))
          {
            for (int iPkt = 0; iPkt < 3; iPkt++)
            {
              clPunkt = new Point3D(clVd3DFace.VertexList[iPkt].x, clVd3DFace.VertexList[iPkt].y, clVd3DFace.VertexList[iPkt].z);
              if (Punkte.PunktExistiert(clPunkt, 0.01, out nIndPunkt))
                anPunkte[iPkt] = nIndPunkt;
              else
              {
                Punkte.AddNewPunkt(clPunkt, null, out nIndPunkt);
                anPunkte[iPkt] = nIndPunkt;
              }
            }

            // Dreieck hinzufügen
            AddDreieck(anPunkte[0], anPunkte[1], anPunkte[2]);
          }
        }
      }
      finally
      {
        m_clVdDocument.Selections.RemoveItem(clSelection);
      }

      // SaveDgmToFile is reached only after a confirmed dialog. Its result is not passed on, so
      // the method returns true whatever the save reports.
      SaveDgmToFile();
      return true;
    }

    /// <summary>
    /// Converts one polyface into points and triangles, then makes the polyface's pen colour,
    /// alpha, layer and a layer-derived model name the current ones. Triangles are added to those
    /// already in the model. The point list, however, is cleared first and rebuilt from this
    /// polyface alone.
    /// </summary>
    internal aldenor.DGM.DGM_Result Convert_Polyface(vdPolyface VdPolyface)
    {
      Point3D clPunkt = null;
      int nIndPunkt = -1;
      int nIdxPkt;
      int[] anIdxFacePunkte = new int[4];

      Punkte.Clear();
      // Vertices are added in VertexList order, so point k matches the 1-based face index k+1 used
      // below.
      for (nIdxPkt = 0; nIdxPkt < VdPolyface.VertexList.Count; nIdxPkt++)
      {
        clPunkt = new Point3D(VdPolyface.VertexList[nIdxPkt].x, VdPolyface.VertexList[nIdxPkt].y, VdPolyface.VertexList[nIdxPkt].z);
        Punkte.AddNewPunkt(clPunkt, null, out nIndPunkt);
      }
      // Runs the identical-point check with tolerance 0.0 over the points just added. Its count,
      // m_lAnzPktIdent, decides further down whether duplicates are removed.
      Punkte.CheckIdentPkt(0.0);

      bool bIdentExist = false;
      for (int nFace = 0; nFace < VdPolyface.FaceList.Count; nFace++)
      {
        // FaceList holds five entries per face (four indices and the colour), so the loop counter
        // advances by five per pass: four increments here plus the loop's own. Indices are 1-based, so the -1 maps them to
        // 0-based, and a stored 0 becomes -1.
        anIdxFacePunkte[0] = VdPolyface.FaceList[nFace++] - 1;
        anIdxFacePunkte[1] = VdPolyface.FaceList[nFace++] - 1;
        anIdxFacePunkte[2] = VdPolyface.FaceList[nFace++] - 1;
        anIdxFacePunkte[3] = VdPolyface.FaceList[nFace++] - 1;

        for (int j = 0; j < 4; j++)
        {
          // Negative entries, that is unused corners stored as 0, are left at -1. Every other
          // index is looked up by the number text "#" plus its 1-based value. For example, index 4
          // is looked up as "#5". An unknown number aborts the conversion with ME_PkNrUnbekannt.
          if (anIdxFacePunkte[j] >= 0)
          {
            string csPktNummer = "#" + (anIdxFacePunkte[j] + 1);
            nIndPunkt = Punkte.IndexNrSorted(csPktNummer, out bIdentExist);
            if (nIndPunkt < 0)
            {
              return DGM_Result.ME_PkNrUnbekannt;
            }
            else
              anIdxFacePunkte[j] = nIndPunkt;
          }
        }
        // A quad is split along its diagonal from corner 0 to corner 2. For example, face entries
        // 1,2,3,4 give triangles (0,1,2) and (0,2,3). Entries 3,5,7,0 leave the fourth corner at
        // -1, so only one triangle is made. A fourth corner equal to the first also gives a single
        // triangle.
        AddDreieck(anIdxFacePunkte[0], anIdxFacePunkte[1], anIdxFacePunkte[2]);
        if (anIdxFacePunkte[3] >= 0)
          if (anIdxFacePunkte[3] != anIdxFacePunkte[0])
            AddDreieck(anIdxFacePunkte[0], anIdxFacePunkte[2], anIdxFacePunkte[3]);
      }

      // Duplicate points are removed only when the earlier check counted any. If that removal
      // fails, the same "unknown point number" code is returned.
      if (Punkte.m_lAnzPktIdent > 0)
        if (!DelDoppeltePunkte())
          return DGM_Result.ME_PkNrUnbekannt;

      CurrentColor = VdPolyface.PenColor.SystemColor;
      m_nCurrentColorIndex = VdPolyface.PenColor.ColorIndex;
      CurrentAlphaBlending = VdPolyface.PenColor.AlphaBlending;
      CurrentLayerDgm = VdPolyface.Layer.Name;
      FileName_Pkt = DgmNameFromLayerName(VdPolyface.Layer.Name);
      // Marks the model as coming from the drawing rather than from a file.
      m_bLoadedFromDrawing = true;

      return DGM_Result.ME_OK;
    }

    // Polyface-Import Window
    public DGM_Result eLoad_PolyfacesEX(string csAktEnvPath)
    {
      // Zeichnungs-Directory filtern
      vdSelection clSelection = m_clVdDocument.Selections.Add("3D_Faces");
      vdFilterObject clVdFilter = new vdFilterObject();
      clVdFilter.Types.AddItem("vdPolyface");
      clSelection.FilterSelect(clVdFilter);

      try
      {
        // Polyface-Import auf 3D-Faces/Polyface bezogen
        Clear();

        // im Selection-Satz die unterschiedlichen Layer ermitteln
        List<string> alLayer = new List<string>();
        vdPolyface clVdPolyface;
        for (int i = 0; i < clSelection.Count; i++)
        {
          clVdPolyface = (vdPolyface)clSelection[i];
          if (!alLayer.Contains(clVdPolyface.Layer.Name))
            alLayer.Add(clVdPolyface.Layer.Name);
        }

        if (alLayer.Count == 0)
          return DGM_Result.ME_3D_FacesFehlt; // 3D-Faces nicht vorhanden

        string csVDK_SelectedLayer = string.Empty;
        if (alLayer.Count > 1)
        {
          // mehr als 1 Layer -> Liste zum aussuchen
          DialogResult eDR;
          FRM_melbeVik_Import_3DFaces clFrmImport3DFaces;
          clFrmImport3DFaces = new FRM_melbeVik_Import_3DFaces(this, csAktEnvPath, alLayer);
          eDR = clFrmImport3DFaces.ShowDialog();
          if (eDR != DialogResult.OK)
            return DGM_Result.TI_UserAbort; // User-Abbruch

          csVDK_SelectedLayer = clFrmImport3DFaces.SelectedLayer;
        }
        else
        {
          // gefundenen Layer übernehmen
          csVDK_SelectedLayer = alLayer[0];
        }

        // Every polyface on the layer goes through Convert_Polyface in turn. The first non-OK
        // result stops the loop and is returned, with the selection still released by the finally
        // block.
        for (int i = 0; i < clSelection.Count; i++)
        {
          clVdPolyface = (vdPolyface)clSelection[i];
          if (clVdPolyface.Layer.Name.Equals(csVDK_SelectedLayer))
          {
            DGM_Result eDgmResult = Convert_Polyface(clVdPolyface);
            if (eDgmResult != DGM_Result.ME_OK)
              return eDgmResult;
          }
        }

      }
      finally
      {
        // The selection is emptied before it is removed from the document's selection collection.
        clSelection.RemoveAll();
        m_clVdDocument.Selections.RemoveItem(clSelection);
      }

      return DGM_Result.ME_OK;
    }

    // Polyface-Import Window
    public bool Load_PolyfacesEX(string csAktEnvPath)
    {
      // Every non-OK code, a user abort included, becomes false.
      return eLoad_PolyfacesEX(csAktEnvPath) == DGM_Result.ME_OK;
    }


    // Polyface-Import Window
    public DGM_Result eLoad_Polyfaces(string csAktEnvPath)
    {
      DGM_Result eDgmResult = DGM_Result.ME_OK;

      // Zeichnungs-Directory filtern
      vdSelection clSelection = m_clVdDocument.Selections.Add("3D_Faces");
      vdFilterObject clVdFilter = new vdFilterObject();
      clVdFilter.Types.AddItem("vdPolyface");
      clSelection.FilterSelect(clVdFilter);

      try
      {
        // Polyface-Import auf 3D-Faces/Polyface bezogen
        Clear();

        // im Selection-Satz die unterschiedlichen Layer ermitteln
        List<string> alLayer = new List<string>();
        vdPolyface clVdPolyface;
        for (int i = 0; i < clSelection.Count; i++)
        {
          clVdPolyface = (vdPolyface)clSelection[i];
          if (!alLayer.Contains(clVdPolyface.Layer.Name))
            alLayer.Add(clVdPolyface.Layer.Name);
        }

        if (alLayer.Count == 0)
          return DGM_Result.ME_3D_FacesFehlt; // 3D-Faces nicht vorhanden

        DialogResult eDR;
        FRM_melbeVik_Import_3DFaces clFrmImport3DFaces;
        clFrmImport3DFaces = new FRM_melbeVik_Import_3DFaces(this, csAktEnvPath, alLayer);
        eDR = clFrmImport3DFaces.ShowDialog();
        if (eDR != DialogResult.OK)
          return DGM_Result.TI_UserAbort; // User-Abbruch

        string csVDK_SelectedLayer = clFrmImport3DFaces.SelectedLayer;
        string csDgmName = FileName_Pkt;

        for (int i = 0; i < clSelection.Count; i++)
        {
          clVdPolyface = (vdPolyface)clSelection[i];
          if (clVdPolyface.Layer.Name.Equals(csVDK_SelectedLayer))
          {
            eDgmResult = Convert_Polyface(clVdPolyface);
            if (eDgmResult != DGM_Result.ME_OK)
              return eDgmResult;
          }
        }
        // Convert_Polyface names the model after the source layer; the imported model keeps the
        // name chosen in the dialog and gets a layer of its own.
        FileName_Pkt = csDgmName;
        CurrentLayerDgm = string.Empty;

      }
      finally
      {
        clSelection.RemoveAll();
        m_clVdDocument.Selections.RemoveItem(clSelection);
      }

      // The save result replaces ME_OK and is what the caller finally receives.
      eDgmResult = SaveDgmToFile();

      return eDgmResult;
    }

    // Polyface-Import Window
    public bool Load_Polyfaces(string csAktEnvPath)
    {
      return eLoad_Polyfaces(csAktEnvPath) == DGM_Result.ME_OK;
    }


    // Laden DGM aus der aktuellen Zeichnung
    public DGM_Result eLoad_melbeVikByNameFromDrawing(string csDgmName)
    {
      vdSelection clSelection = SelectAllEntitiesInDrawing(m_clVdDocument, csDgmName);
      if (clSelection == null)
        return DGM_Result.WA_melbeVikNameFaltschNot;

      Clear();
      DGM_Result eDgmResult = DGM_Result.ME_OK;
      // The backward scan keeps the indices of items not yet visited valid after RemoveAt. Both
      // the success path and the error path stop after the first tagged polyface.
      for (int i = clSelection.Count - 1; i >= 0; i--)
      {
        vdFigure VdFigure = clSelection[i];
        vdXProperties VdXproperties = VdFigure.XProperties;
        if (!VdFigure.Deleted && VdXproperties != null &&
            IstDGM(VdFigure, DGM_XDKZ_PNETZ))
        {
          vdPolyface VdPolyface = (vdPolyface)clSelection[i];
          eDgmResult = Convert_Polyface(VdPolyface);
          if (eDgmResult != DGM_Result.ME_OK)
            break;
          clSelection.RemoveAt(i);
          break;
        }
      }
      // The model name is set, and the selection released, whatever result Convert_Polyface gave.
      FileName_Pkt = csDgmName;
      clSelection.RemoveAll();
      m_clVdDocument.Selections.RemoveItem(clSelection);

      return eDgmResult;
    }

    public bool Load_melbeVikByNameFromDrawing(string csDgmName)
    {
      return eLoad_melbeVikByNameFromDrawing(csDgmName) == DGM_Result.ME_OK;
    }

    /// <summary>
    /// Laden TIN, Bruchkanten und Isokanten aus Zeichnung
    /// </summary>
    public DGM_Result eLoad_TotalgtcDgmByNameFromDrawing(string csDgmName)
    {
      vdSelection clSelection = SelectAllEntitiesInDrawing(m_clVdDocument, csDgmName);
      DGM_Result eDgmResult = DGM_Result.ME_OK;

      if (clSelection == null)
        return DGM_Result.WA_melbeVikNameFaltschNot;

      Clear();
      CL_melbeVik_POLYGON clRndPolygon = null;
      CL_melbeVik_POLYGON clIRndPolygon = null;
      CL_melbeVik_POLYGON clBrkPolygon = null;
      try
      {
        // Pass one runs backwards and removes each converted polyface, so pass two sees only the
        // remaining figures. A conversion error returns at once, and the finally block still
        // releases the selection.
        for (int i = clSelection.Count - 1; i >= 0; i--)
        {
          vdFigure VdFigure = clSelection[i];
          vdXProperties VdXproperties = VdFigure.XProperties;
          if (!VdFigure.Deleted && VdXproperties != null &&
              IstDGM(VdFigure, DGM_XDKZ_PNETZ))
          {
            vdPolyface VdPolyface = (vdPolyface)clSelection[i];
            eDgmResult = Convert_Polyface(VdPolyface);
            if (eDgmResult != DGM_Result.ME_OK)
              return eDgmResult;
            clSelection.RemoveAt(i);
          }
        }

        // A given name always wins. With an empty name, a non-empty FileName_Pkt is replaced by
        // "TempDGM", and an empty one stays empty.
        if (!string.IsNullOrEmpty(csDgmName))
          FileName_Pkt = csDgmName;
        else if (!string.IsNullOrEmpty(FileName_Pkt))
          FileName_Pkt = "TempDGM";

        for (int i = 0; i < clSelection.Count; i++)
        {
          vdFigure VdFigure = clSelection[i];
          vdXProperties VdXproperties = VdFigure.XProperties;
          if (!VdFigure.Deleted && VdXproperties != null)
          {
            // Unlike pass one, these checks also compare the figure against csDgmName. One figure
            // can match several tags, and each matching tag converts it again.
            if (IstDGM(VdFigure, DGM_XDKZ_RND, csDgmName))
            {
              PolyLine3D clPolyline3D = CL_aldenorVDRAW.GetPolyVekFromEntity(VdFigure, true);
              this.ConvertToRnd(clPolyline3D, out clRndPolygon);
              CurrentLayerRnd = VdFigure.Layer.Name;
            }

            if (IstDGM(VdFigure, DGM_XDKZ_IRND, csDgmName))
            {
              PolyLine3D clPolyline3D = CL_aldenorVDRAW.GetPolyVekFromEntity(VdFigure, true);
              // Inner boundaries go through the break-line converter with true as the last
              // argument, while ordinary break lines below pass false. Both kinds set
              // CurrentLayerBrk.
              this.ConvertToBrk(clPolyline3D, out clIRndPolygon, true);
              CurrentLayerBrk = VdFigure.Layer.Name;
            }

            if (IstDGM(VdFigure, DGM_XDKZ_BRK, csDgmName))
            {
              PolyLine3D clPolyline3D = CL_aldenorVDRAW.GetPolyVekFromEntity(VdFigure, true);
              this.ConvertToBrk(clPolyline3D, out clBrkPolygon, false);
              CurrentLayerBrk = VdFigure.Layer.Name;
            }
          }
        }
      }
      finally
      {
        clSelection.RemoveAll();
        m_clVdDocument.Selections.RemoveItem(clSelection);
      }

      // Once pass one has succeeded, the result is ME_OK, whatever the boundary and break-line
      // conversions did.
      return DGM_Result.ME_OK;
    }

    public bool Load_TotalgtcDgmByNameFromDrawing(string csDgmName)
    {
      return eLoad_TotalgtcDgmByNameFromDrawing(csDgmName) == DGM_Result.ME_OK;
    }


    /// TIN/Bruchkanten/Rundungen... anhand der auswahl der Namendateien eines DGMs laden
    /// <summary>
    /// Selektieren und Laden DGM-Name aus der aktuellen Zeichnung
    /// </summary>
    public bool SelectAndLoadDGM_FromDrawing(string csAktEnvPath, bool bWithSaveAs)
    {
      string csDgmName = string.Empty;
      List<string> alDGM_Names = GetSelectedDgmsOfDrawing(m_clVdDocument);
      // Models in the current selection take priority. All models of the drawing are considered
      // only when nothing relevant is selected.
      if (alDGM_Names.Count == 0)
      {
        // wenn kein DGM selektiert ist untersuchen wie viele DGMs es in der Zeichnung gibt
        alDGM_Names = GetDgmsOfDrawing(m_clVdDocument);
      }

      if (alDGM_Names == null || alDGM_Names.Count == 0)
      {
        return false;
      }


      if (alDGM_Names.Count > 1)
      {
        DialogResult eDR;
        FRM_VD_melbeVik_Select_DgmName clFrmImport3DFaces;
        // bWithSaveAs is handed to the dialog unchanged, and this method does not use it itself.
        clFrmImport3DFaces = new FRM_VD_melbeVik_Select_DgmName(this, csAktEnvPath, alDGM_Names, bWithSaveAs);
        eDR = clFrmImport3DFaces.ShowDialog();
        if (eDR != DialogResult.OK)
          return false;  // User-Abbruch

        csDgmName = clFrmImport3DFaces.SelectedDGM;
      }
      else
      {
        csDgmName = alDGM_Names[0];
      }

      if (Load_TotalgtcDgmByNameFromDrawing(csDgmName))
        return true;
      else
        return false;
    }
    #endregion
    #region QueryAndLoad

    /// <summary>
    /// Query: zu ladende DGM-Art 
    ///        vorhandene VDraw-DGMs
    ///        Datei im Filesystem
    /// </summary>
    public bool QueryAndLoad_FromDrawingOrFile(string csTitel, string csAktEnvPath, string csCmdName, bool bOpenErrDatei, eSelectDGM _eSelectDGM, out bool bLoadedFromFile)
    {
      bLoadedFromFile = true;
      switch (_eSelectDGM)
      {
        case eSelectDGM.OnlyDg1:
          return base.QueryAndLoad(csTitel, csAktEnvPath, csCmdName, bOpenErrDatei, false);
        case eSelectDGM.OnlyDg3:
          return base.QueryAndLoad_DG3(csTitel, csAktEnvPath, csCmdName, bOpenErrDatei, false);
        default:
          List<string> alDGM_Names = GetSelectedDgmsOfDrawing(m_clVdDocument);
          if (alDGM_Names.Count == 0)
          {
            alDGM_Names = GetDgmsOfDrawing(m_clVdDocument);
          }
          // Only the two drawing-only modes fail on an empty model list. The other modes still
          // open the dialog with an empty list, so a file can be chosen instead.
          if (_eSelectDGM == eSelectDGM.OnlyFromDrawing ||
              _eSelectDGM == eSelectDGM.OnlyFromDrawingWithSaveAs)
          {
            if (alDGM_Names == null || alDGM_Names.Count == 0)
            {
              return false;
            }
          }
          FRM_VD_melbeVik_Select_DgmName clFormSelectDgm = new FRM_VD_melbeVik_Select_DgmName(this, csAktEnvPath, alDGM_Names, _eSelectDGM, csTitel, csCmdName, bOpenErrDatei);
          DialogResult eDR = clFormSelectDgm.ShowDialog();
          if (eDR != DialogResult.OK)
            return false;  // User-Abbruch

          // The source is read from the dialog: a non-empty chosen file name means the model came
          // from the file system.
          bLoadedFromFile = !string.IsNullOrEmpty(clFormSelectDgm.SelectedFilename);
          return clFormSelectDgm.DGMgeladen;
      }
    }

    public bool QueryAndLoad_FromDrawingOrFile(string csTitel, string csAktEnvPath, string csCmdName, bool bOpenErrDatei, eSelectDGM _eSelectDGM)
    {
      bool bDummy;
      return QueryAndLoad_FromDrawingOrFile(csTitel, csAktEnvPath, csCmdName, bOpenErrDatei, _eSelectDGM, out bDummy);
    }
    #endregion

    #region PunktSymbol

    /// <summary>
    /// Shortens a symbol path to its bare file name when its folder is one of the symbol search
    /// folders (compared case-insensitively), and otherwise returns it unchanged. For example,
    /// "Sym\A.vdf" becomes "A.vdf" when "Sym" is a search folder.
    /// </summary>
    public static string TrimPunktsymbol_Filename(CL_melbeVik_App clDgmApplication, string csPktSymbol)
    {
      string csPktSymbol2 = csPktSymbol;
      string csPktSymbolDir = Path.GetDirectoryName(csPktSymbol);
      List<string> SymbolSearchFolders = clDgmApplication.ListOfSymbolSearchFolders(csPktSymbol);
      for (int i = 0; i < SymbolSearchFolders.Count; i++)
      {
        if (csPktSymbolDir.Equals(SymbolSearchFolders[i], StringComparison.InvariantCultureIgnoreCase))
          return Path.GetFileName(csPktSymbol);
      }
      return csPktSymbol2;
    }

    /// <summary>
    /// Ignores any folder in csPktSymbol and looks only for its file name. The folders passed are
    /// the user ini path and then the application path, in that order.
    /// </summary>
    public static bool CheckFilePunktsymbol_AppExact(CL_melbeVik_App clDgmApplication, string csPktSymbol, out string csPktSymbolFileName)
    {
      csPktSymbolFileName = string.Empty;
      string punktSymbolName = Path.GetFileName(csPktSymbol);

      return CL_aldenorVDRAW.CheckFilePunktsymbol(new List<string>() { clDgmApplication.UserIniPath, clDgmApplication.AppPath }, punktSymbolName, out csPktSymbolFileName);
    }

    /// <summary>
    /// A path that already exists as given is returned as it is, with no search. Otherwise the name
    /// is searched in the application's symbol search folders for that symbol.
    /// </summary>
    public static bool CheckFilePunktsymbol(CL_melbeVik_App clDgmApplication, string csPktSymbol, out string csPktSymbolFileName)
    {
      csPktSymbolFileName = string.Empty;

      if (File.Exists(csPktSymbol))
      {
        csPktSymbolFileName = csPktSymbol;
        return true;
      }

      return CL_aldenorVDRAW.CheckFilePunktsymbol(clDgmApplication.ListOfSymbolSearchFolders(csPktSymbol),
                                              csPktSymbol, out csPktSymbolFileName);
    }

    // Prüfen Existenz Punktsymbol-Datei
    public bool CheckFilePunktsymbol(string csPktSymbol, out string csPktSymbolFileName)
    {
      return CheckFilePunktsymbol(Application, csPktSymbol, out csPktSymbolFileName);
    }


    // Prüft ob die PunktSymbolDatei exisitiert
    public bool PunktSymbolDateiExist(string szPktSymbol, out string csFullFilename)
    {
      csFullFilename = szPktSymbol;
      if (CL_aldenorVDRAW.BlockExist(szPktSymbol, m_clVdDocument))
      {
        return true;
      }
      else if (File.Exists(szPktSymbol))
      {
        return true;
      }
      else
        return this.CheckFilePunktsymbol(szPktSymbol, out csFullFilename);
    }


    // DrawText
    private void DrawText_PktSymbol(string szText, Point3D BasePoint, CL_melbeVik_PointSymbol clAktPktSymbol, eDGM_PntSymAttrPosition ePos,
                                    string csLayer, CL_melbeVik_FileFormat clAktFileFormat)
    {
      aldenorVDraw_MTEXT_POS eAlignment;
      Point3D clPosPntAttr = new Point3D();
      double dXDiff, dYDiff;

      switch (ePos)
      {
        case eDGM_PntSymAttrPosition.North:
          // Example: Xplus 1.5, Yplus 2 and Massstab 0.5 give an offset of (0.75, 1.0) from the
          // base point.
          dXDiff = clAktPktSymbol.Xplus * clAktFileFormat.Massstab;
          dYDiff = clAktPktSymbol.Yplus * clAktFileFormat.Massstab;
          eAlignment = aldenorVDraw_MTEXT_POS.TopLeft;
          break;
        case eDGM_PntSymAttrPosition.East:
          dXDiff = clAktPktSymbol.Xplus * clAktFileFormat.Massstab;
          dYDiff = -clAktPktSymbol.Yminus * clAktFileFormat.Massstab;
          eAlignment = aldenorVDraw_MTEXT_POS.BottomLeft;
          break;
        case eDGM_PntSymAttrPosition.South:
          dXDiff = -clAktPktSymbol.Xminus * clAktFileFormat.Massstab;
          dYDiff = -clAktPktSymbol.Yminus * clAktFileFormat.Massstab;
          eAlignment = aldenorVDraw_MTEXT_POS.BottomRight;
          break;
        case eDGM_PntSymAttrPosition.West:
          dXDiff = -clAktPktSymbol.Xminus * clAktFileFormat.Massstab;
          dYDiff = clAktPktSymbol.Yplus * clAktFileFormat.Massstab;
          eAlignment = aldenorVDraw_MTEXT_POS.TopRight;
          break;
        // Any other position value draws nothing.
        default:
          return;
      }

      clPosPntAttr.X = BasePoint.X + dXDiff;
      clPosPntAttr.Y = BasePoint.Y + dYDiff;
      // The label keeps the base point's height, and it is created unrotated at the format's text
      // height.
      clPosPntAttr.Z = BasePoint.Z;

      CL_aldenorVDRAW.CreateMText(m_clVdDocument, clPosPntAttr, szText,
                              eAlignment,
                              clAktFileFormat.TextHeight, 0.0, string.Empty, csLayer, null);
    }

    /// <summary>
    /// Resolves the point symbol for a code and the path of its .vdf file. The caller's ref values
    /// act as a cache: when the code maps to the same table index as last time, and that index is
    /// not -1, the method returns true and leaves the symbol and file name untouched. The fallback
    /// order is the requested symbol, then the format's standard symbol, then a fresh symbol with
    /// the application's default name.
    /// </summary>
    internal bool GetActualPointSymbol(CL_melbeVik_FileFormat clAktFileFormat, string csKzSymbol, ref int nLastIdxSymbol, ref CL_melbeVik_PointSymbol clAktPktSymbol, ref string csPktSymbolFileName)
    {
      // evtl. akt. Punktsymbol lesen
      int nIdxSymbol = clAktFileFormat.SymbolTable.IndexOfSymbol(csKzSymbol);
      // Example: the first call for a code at index 3 finds its file and stores 3, so the next
      // call for that code returns at once. If that file were missing, the standard symbol's index
      // would be stored instead, and every later call for the code would search again.
      if (nLastIdxSymbol != nIdxSymbol || nIdxSymbol == -1)
      {
        if (nIdxSymbol < 0)
        {
          nIdxSymbol = clAktFileFormat.SymbolTable.IndexOfSymbol(clAktFileFormat.StdKzSymbol);
          if (nIdxSymbol < 0)
          {
            clAktPktSymbol = new CL_melbeVik_PointSymbol();
            clAktPktSymbol.InternalSymbolName = CL_melbeVik_App.Defaults.PointSymbol;
          }
          else
            clAktPktSymbol = clAktFileFormat.SymbolTable[nIdxSymbol];
        }
        else
          clAktPktSymbol = clAktFileFormat.SymbolTable[nIdxSymbol];

        // Blocknamen ohne Pfad (im aktuellen User-Pfad) und mit Extension .vdf
        string PktSymbol = clAktPktSymbol.InternalSymbolName;
        // The symbol name is resolved against the user ini path and forced to the .vdf extension
        // before the existence check.
        PktSymbol = Application.FileNameAtUserIniPath(PktSymbol);
        PktSymbol = Path.ChangeExtension(PktSymbol, ".vdf");

        // Prüfen ob PunktSymbol-Datei vorhanden ist
        if (!PunktSymbolDateiExist(PktSymbol, out csPktSymbolFileName))
        {
          // wenn vhd-Datei ebenfalls nicht gefunden wird, wird das Std.Symbol verwendet
          nIdxSymbol = clAktFileFormat.SymbolTable.IndexOfSymbol(clAktFileFormat.StdKzSymbol);
          if (nIdxSymbol < 0)
          {
            clAktPktSymbol = new CL_melbeVik_PointSymbol();
            clAktPktSymbol.InternalSymbolName = CL_melbeVik_App.Defaults.PointSymbol;
          }
          else
            clAktPktSymbol = clAktFileFormat.SymbolTable[nIdxSymbol];

          PktSymbol = clAktPktSymbol.InternalSymbolName;
          PktSymbol = Application.FileNameAtUserIniPath(PktSymbol);
          PktSymbol = Path.ChangeExtension(PktSymbol, ".vdf");
          // When even the standard symbol's file cannot be found, the method returns false, and
          // nLastIdxSymbol keeps its previous value so the next call tries again.
          if (!PunktSymbolDateiExist(PktSymbol, out csPktSymbolFileName))
            return false;
        }

        // The stored index is the one actually resolved, which after a fallback is the standard
        // symbol's index or -1.
        nLastIdxSymbol = nIdxSymbol;
      }

      return true;
    }
    #endregion
  }
}
