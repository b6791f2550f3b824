using aldenor.GEO;
using aldenor.DGM;
using System.IO;
using System;
using System.Drawing;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;


namespace aldenor.DGM_VD
{
  /// <summary>
  /// Gelaendemodell
  /// </summary>
  public partial class CL_dorvoVioRAW : CL_melbeVik
  {
    /// <summary>
    /// als P-Netze zeichnen
    /// </summary>
    public void DrawAsPNetz()
    {
      // The last argument is false on the overload that empties the layer first. Here true is
      // passed, so the layer is left as it is.
      DrawAsPNetz(CurrentColor, CurrentAlphaBlending, LayerDgm, true);
    }

    /// <summary>
    /// Als P-Netze definieren
    /// </summary>
    /// <param name="clColor">anzuwendende Farbe beim Zeichnen. Falls null, wird Farbe aus m_csDgmColorIndex genommen</param>
    /// <param name="sAlphaBlending">Alpha-Wert fuer Transparenz (Wert 0-255)</param>
    /// <param name="csLayer">Zielebene</param>
    public void DrawAsPNetz(System.Drawing.Color clColor, byte sAlphaBlending, String csLayer)
    {
      // Layer leeren
      aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(csLayer, m_clVdDocument);
      // The layer is created if needed and then emptied, so a redraw replaces the old faces
      // instead of adding to them.
      aldenor.VDRAW.CL_aldenorVDRAW.DeleteAllEntitiesOfLayer(csLayer, m_clVdDocument);
      //
      DrawAsPNetz(clColor, sAlphaBlending, csLayer, false);
    }

    /// <summary>
    /// Als P-Netze definieren
    /// </summary>
    /// <param name="nColor">anzuwendende Farbnummer</param>
    /// <param name="sAlphaBlending">Alpha-Wert fuer Transparenz (Wert 0-255)</param>
    /// <param name="csLayer">Zielebene</param>
    public void DrawAsPNetz(int nColor, byte sAlphaBlending, String csLayer)
    {
      // Farbe (System.Drawing.Color) holen
      Color sysColor = m_clVdDocument.Palette[nColor].SystemColor;
      //
      DrawAsPNetz(sysColor, sAlphaBlending, csLayer);
    }

    /// <summary>
    /// Als P-Netze definieren
    /// </summary>
    /// <param name="nColor">anzuwendende Farbnummer</param>
    /// <param name="csLayer">Zielebene</param>
    public void DrawAsPNetz(int nColor, String csLayer)
    {
      // Farbe (System.Drawing.Color) holen
      Color sysColor = m_clVdDocument.Palette[nColor].SystemColor;
      //
      DrawAsPNetz(sysColor, 255, csLayer);
    }

    /// <summary>
    /// Als 3D-Flaechen zeichnen
    /// </summary>
    public void DrawAs3DFlaeche()
    {
      int nDgmColorIndex = Application.m_nDgmColorIndex;
      vdColor vdColor = m_clVdDocument.Palette[nDgmColorIndex];
      double dFortschritt = 0;
      // Layer in Dokument anlegen
      aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(LayerDgm, m_clVdDocument);
      m_csCurrentLayerDGM = LayerDgm;
      // Fortschritt starten
      m_clVdDocument.MeterProgress.start("Lade DGM ...", 100); // DGM wird geladen
      m_clVdDocument.MeterProgress.SetProgressBarPercent(dFortschritt);
      // 3D-Flaechen zeichnen
      int nInd1, nInd2, nInd3;
      int nIndFace = -1;
      for (int i = 0; i < Dreiecke.Count; i++)
      {
        // A first index of -1 marks a triangle that is no longer in use. Such triangles are
        // skipped without advancing the progress bar.
        if (Dreiecke[i].m_lIndPkt1 == -1)
          continue;
        // 3 Indizes eines Dreiecks holen
        nInd1 = Dreiecke[i].m_lIndPkt1;
        nInd2 = Dreiecke[i].m_lIndPkt2;
        nInd3 = Dreiecke[i].m_lIndPkt3;
        // Indizes muessen innerhalb der Punkteliste liegen
        // Abhilfe fuer Absturz bei entferntem Punkt mit Angabe
        if ((nInd1 < Punkte.Count) && nInd1 >= 0 && (nInd2 < Punkte.Count) && nInd2 >= 0 && (nInd3 < Punkte.Count) && nInd3 >= 0)
        {
          // Koordinaten des Dreiecks holen
          Point3D pt1 = KoordWcs(nInd1);
          Point3D pt2 = KoordWcs(nInd2);
          Point3D pt3 = KoordWcs(nInd3);
          // nach VectorDraw-Punkten transformieren
          gPoint vdPt1 = new gPoint(pt1.X, pt1.Y, pt1.Z);
          gPoint vdPt2 = new gPoint(pt2.X, pt2.Y, pt2.Z);
          gPoint vdPt3 = new gPoint(pt3.X, pt3.Y, pt3.Z);

          // With colour shading on, the colour scale picks a colour per face from its mean height.
          // That colour replaces the layer colour from this face on, for all later faces in the
          // loop.
          if (Application.m_bShowMitFarbe)
          {
            double dZ = (pt1.Z + pt2.Z + pt3.Z) / 3.0f;
            if (Application.ColorScales == null) Application.ColorScales = new CL_melbeVik_ColorScaleContainer();
            Color sysColor = Application.ColorScales.GetColor(dZ);
            vdColor = new vdColor(sysColor);
          }
          // nIndFace counts the faces drawn but is not read anywhere in this method.
          nIndFace++;
          // The fourth corner repeats the third, so the four-corner 3D face renders as a triangle.
          vd3DFace vd3DFace = new vd3DFace(m_clVdDocument, vdPt1, vdPt2, vdPt3, vdPt3);
          vd3DFace.Layer = m_clVdDocument.Layers.FindName(this.LayerDgm);
          vd3DFace.PenColor = vdColor; // Farbe setzen
          // Alpha 255 means opaque, so transparency is only set up when a lower value is
          // configured.
          if (Application.m_sDgmAlphaBlending != 255)
          {
            // Transparenz, 3DFace-Methode
            vd3DFace.PenColor.AlphaBlending = Application.m_sDgmAlphaBlending;
            vd3DFace.TransparencyMethod = vdFigure.TransparencyMethodEnum.byLayer;
          }

          // XData add
          Add_XData_Standard(vd3DFace, DGM_XDKZ_3DFLAECHE);
          // Element zeichnen
          aldenor.VDRAW.CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, vd3DFace);
          
          // Progress uses the loop index, so it never quite reaches 100 before stop() is called.
          dFortschritt = i * 100.0 / Dreiecke.Count;
          // Fortschritt aktualisieren
          m_clVdDocument.MeterProgress.SetProgressBarPercent(dFortschritt);
        }
      }
      // Fortschritt beenden
      m_clVdDocument.MeterProgress.stop();
    }

    /// <summary>
    /// eine einzelne Bruchkante zeichnen
    /// </summary>
    /// <param name="clBrk">Bruchkante</param>
    /// <param name="nKennung">Bruchkantenkennung</param>
    /// <param name="csLayer">Layername für Bruchkante</param>
    /// <param name="nFarbe">Farbnummer des Layers, der für die Polyline benutzt werden soll</param>
    public void DrawBrk(aldenor.DGM.CL_melbeVik_POLYGON clBrk, int nKennung, String csLayer, int nFarbe)
    {
      if (clBrk.Count < 2)
        return;
      //
      int nEndIndex = (clBrk.Closed ? clBrk.Count - 1 : clBrk.Count);
      vdPolyline vdBruchkante = new vdPolyline();
      // The polyline is created without a document and only tied to this document here, so
      // document defaults such as layer and colour can be applied before it is added.
      vdBruchkante.SetUnRegisterDocument(m_clVdDocument);
      vdBruchkante.setDocumentDefaults();
      // Punkte in Polyline einfügen
      for (int p = 0; p < nEndIndex; p++)
      {
        // Z-Koord. muss an dieser Stelle mit angegeben werden, sonst hat die Polyline immer Höhe 0
        vdBruchkante.AppendVertex(new Vertex(Punkte[clBrk[p]].Koordinaten.X, Punkte[clBrk[p]].Koordinaten.Y, Punkte[clBrk[p]].Koordinaten.Z));
      }
      vdBruchkante.Layer = m_clVdDocument.Layers.FindName(csLayer);
      vdBruchkante.PenColor.ColorIndex = (Int16)nFarbe;
      vdBruchkante.Flag = (clBrk.Closed ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN); // geschlossen oder offen

      // XData add
      Add_XData_Standard(vdBruchkante, nKennung);

      // Element anhängen
      aldenor.VDRAW.CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, vdBruchkante);
    }

    /// <summary>
    /// Bruchkanten zeichnen
    /// </summary>
    /// <param name="bDrawBruchkanten">true=Bruchkanten zeichnen; false=Bruchkanten weglassen</param>
    public void DrawBruchkanten(bool bDrawBruchkanten)
    {
      if (Bruchkanten == null || Bruchkanten.Count < 1)
        return;
      // Layer in Dokument anlegen
      aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(LayerBrk, m_clVdDocument);
      aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(LayerRnd, m_clVdDocument);
      //
      String csLayer = null;
      int nFarbe = 0;
      int nKennung = 0;
      double dFortschritt = 0;
      // Fortschritt starten
      m_clVdDocument.MeterProgress.start(Properties.dorvoVioRes.IDS_DGM_32330, 100); // DGM wird geladen
      m_clVdDocument.MeterProgress.SetProgressBarPercent(dFortschritt);
      // Bruchkanten zeichnen
      for (int i = 0; i < Bruchkanten.Count; i++)
      {
        // Polygons with fewer than two points cannot form a line and are skipped.
        if (Bruchkanten[i].Count <= 1)
          continue;
        // One call draws either breaklines (true) or inner edges (false), never both. Every
        // non-breakline type counts as an inner edge here.
        if ( (Bruchkanten[i].PolyType == E_melbeVik_Poly.Bruchkante && bDrawBruchkanten == false) ||
             (Bruchkanten[i].PolyType == E_melbeVik_Poly.Randkante && bDrawBruchkanten == true) )
          continue;
        // 1.) Attribute
        switch (Bruchkanten[i].PolyType)
        {
          case E_melbeVik_Poly.Bruchkante:
            // Bruchkante
            nFarbe = 2;
            nKennung = DGM_XDKZ_BRK;
            csLayer = LayerBrk;
            CurrentLayerBrk = csLayer;
            break;
          default:
            // innerer Rand
            nFarbe = 3;
            nKennung = DGM_XDKZ_IRND;
            csLayer = LayerRnd;
            CurrentLayerRnd = csLayer;
            break;
        }
        // 2.) zeichnen
        DrawBrk(Bruchkanten[i], nKennung, csLayer, nFarbe);
        // Fortschritt in Prozent
        dFortschritt = (i * 100.0 / Bruchkanten.Count);
        // Fortschritt
        m_clVdDocument.MeterProgress.SetProgressBarPercent(dFortschritt);
      }
      // Fortschritt beenden
      m_clVdDocument.MeterProgress.stop();
    }

    /// <summary>
    /// Randkanten zeichen
    /// </summary>
    public void DrawRandkanten()
    {
      // Layer in Dokument anlegen
      aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(LayerRnd, m_clVdDocument);
      // Randkante zeichnen
      if (Rand != null && Rand.Count > 1)
      {
        // The outer edge uses colour index 0 and its own XData code, so it can be told apart from
        // inner edges on the same layer.
        DrawBrk(Rand, DGM_XDKZ_RND, LayerRnd, 0);  // schwarz
      }
      // Only the inner edges stored in Bruchkanten are added here.
      DrawBruchkanten(false); // nur innere Randkanten aus m_Bruchkanten zeichnen
      CurrentLayerRnd = LayerRnd;
    }

    /// <summary>
    /// Punkte zeichnen
    /// </summary>
    public void DrawPunkte()
    {
      int i;

      // Layer
      String csLayer = LayerPkt;
      String csFileName = Application.m_csPktSymbol;

      // Markierungspunkt flächenmäßig (3D-Face) zeichnen ?
      CurrentLayerPkt = csLayer;

      // pruefen ob Punktsymbol-Block vorhanden
      if (aldenor.VDRAW.CL_aldenorVDRAW.BlockExist(csFileName, m_clVdDocument) == false)
      {
        if (File.Exists(csFileName) == false)
        {
          // On success, CheckFilePunktsymbol puts a usable file name into csFileName.
          if (CheckFilePunktsymbol(Application, Application.m_csPktSymbol, out csFileName) == false)
            return;
        }
      }

      double dFortschritt = 0;
      // Fortschritt starten
      m_clVdDocument.MeterProgress.start(Properties.dorvoVioRes.IDS_DGM_32330, 100); // DGM wird geladen
      m_clVdDocument.MeterProgress.SetProgressBarPercent(dFortschritt);
      // Punkte zeichnen
      for (i = 0; i < CountPoints; i++)
      {
        // Points marked as not to be used get no symbol.
        if (Punkte[i].Beruecksichtigen)
        {
          aldenor.VDRAW.CL_aldenorVDRAW.BlockInsert(m_clVdDocument, csFileName, Punkte[i].Koordinaten, Application.m_dPktMasstab,
            0, csLayer, DGM_XDKZ_PUNKT, m_csApplicationName, BaseName, Punkte[i].PunktNr);
          
          // Fortschritt in Prozent
          dFortschritt = (i * 100.0 / CountPoints);
          // Fortschritt
          m_clVdDocument.MeterProgress.SetProgressBarPercent(dFortschritt);
        }
      }
      // Fortschritt beenden
      m_clVdDocument.MeterProgress.stop();
    }

    /// <summary>
    /// Darstellung nach den eingestellten Parametern
    /// </summary>
    public void Draw()
    {
      // Dreiecksnetz (alte Aufgabenstellung): one polyface or single 3D faces, as the display
      // dialog chose
      if (Application.m_bShowNetz)
      {
        if (Application.m_bShowAsPolyFace) DrawAsPNetz(); else DrawAs3DFlaeche();
      }

      // Bruchkanten mitzeichnen
      if (Application.m_bShowMitBrk)
      {
        DrawBruchkanten(true);
      }

      // Randkante
      if (Application.m_bShowMitRnd)
      {
        DrawRandkanten();
      }

      // Punkte
      if (Application.m_bShowMitPunkten)
      {
        DrawPunkte();
      }
      // Bildschirmaktualisierung
      m_clVdDocument.Redraw(true);
    }

    /// <summary>
    /// DG3-Anzeige im Versionen 3 oder 4
    /// Komplette Datei als 1 Element interpretieren.
    /// </summary>
    internal void DrawDg3_V3_V4(BinaryReader clReader, String szLayer)
    {
      Point3D[] ptFace = new Point3D[3] { new Point3D(), new Point3D(), new Point3D() };
      // bImBksTrianguliert
      ImBksTrianguliert = clReader.ReadBoolean();
      // UCS einlesen
      UCS.Load(clReader);
      // Layer in Dokument anlegen
      aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(szLayer, m_clVdDocument);
      // The target layer is emptied so that repeated displays do not stack faces.
      aldenor.VDRAW.CL_aldenorVDRAW.DeleteAllEntitiesOfLayer(szLayer, m_clVdDocument);
      //
      while (clReader.BaseStream.Position < clReader.BaseStream.Length)
      {
        // Koordinaten des 3D-Face
        for (int i = 0; i < 3; i++)
        {
          ptFace[i].X = clReader.ReadDouble();
          ptFace[i].Y = clReader.ReadDouble();
          ptFace[i].Z = clReader.ReadDouble();
        }
        // Aenderung
        double dDelta = clReader.ReadDouble();
        // Faces with a zero change are skipped, so only cut and fill triangles get drawn.
        if (dDelta != 0f)
        {
          gPoint vdPt1 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(ptFace[0]);
          gPoint vdPt2 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(ptFace[1]);
          gPoint vdPt3 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(ptFace[2]);
          // pruefen, ob Zu- oder Abtrag
          int nColorIndex;
          if (dDelta > 0)
          {
            nColorIndex = 2; // Zugabe
          }
          else
          {
            nColorIndex = 0; // Abgabe
          }
          vd3DFace vd3DFace = new vd3DFace(m_clVdDocument, vdPt1, vdPt2, vdPt3, vdPt3);
          vd3DFace.Layer = m_clVdDocument.Layers.FindName(szLayer);
          vd3DFace.PenColor.ColorIndex = (Int16)nColorIndex;
          if (Application.m_sDgmAlphaBlending != 255)
          {
            // Transparenz, 3DFace-Methode
            vd3DFace.PenColor.AlphaBlending = Application.m_sDgmAlphaBlending;
            vd3DFace.TransparencyMethod = vdFigure.TransparencyMethodEnum.byLayer;
          }
          // XData add
          Add_XData_Standard(vd3DFace, DGM_XDKZ_MAS_FL);
          // Element anhängen
          aldenor.VDRAW.CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, vd3DFace);
        }
      }
      // This closes the reader that DrawDg3 passes in. DrawDg3 closes it again after this call
      // returns.
      clReader.Close();
    }

    /// <summary>
    /// DG3-Anzeige im Versionen 5
    /// jedes Dreieck getrennt interpretieren.
    /// </summary>
    public void DrawDg3_V5(String szLayer)
    {
      int nDgmColorIndex = Application.m_nDgmColorIndex;
      vdColor vdColor = m_clVdDocument.Palette[nDgmColorIndex];
      // Layer in Dokument anlegen
      aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(szLayer, m_clVdDocument);
      // The layer is emptied before drawing, as in the version 3/4 path.
      aldenor.VDRAW.CL_aldenorVDRAW.DeleteAllEntitiesOfLayer(szLayer, m_clVdDocument);

      // Bezugshoehe: Hoehe=0 ergaebe Aenderung = _dem_IstWert_, die Differenz deshalb Sollwert-Istwert
      // weiterer Sicherheitsabstand von 10 m, falls eine Aenderung aus Rundungsgruenden nach oben geht
      double dBezugshoehe = Math.Round(Math.Max(Z_max, Attribute_max), 0) + 10.0;
      // Volumendifferenz
      double dDelta;
      Point3D pt1 = new Point3D();
      Point3D pt2 = new Point3D();
      Point3D pt3 = new Point3D();
      // Faces zeichnen
      Int16 nColorIndex = 0;
      int nInd1, nInd2, nInd3;
      for (int i = 0; i < Dreiecke.Count; i++)
      {
        if (Dreiecke[i].m_lIndPkt1 == -1)
          continue;
        // 3 Indizes eines Dreiecks holen
        nInd1 = Dreiecke[i].m_lIndPkt1;
        nInd2 = Dreiecke[i].m_lIndPkt2;
        nInd3 = Dreiecke[i].m_lIndPkt3;
        // Indizes muessen innerhalb der Punkteliste liegen
        // Abhilfe fuer Absturz bei entferntem Punkt mit Angabe
        if (nInd1 < Punkte.Count && nInd1 >= 0 && nInd2 < Punkte.Count && nInd2 >= 0 && nInd3 < Punkte.Count && nInd3 >= 0)
        {
          // The areas DeltaVolumen_DG3 gives back are not used for drawing;
          // the face corners are rebuilt below from KoordWcs and Attribut.
          dDelta = Dreiecke[i].DeltaVolumen_DG3(Punkte, dBezugshoehe, out _, out _, out _);
          // Null-Flaechen nicht zeichnen
          if (dDelta != 0f)
          {
            // Punkte etwas nach oben setzen, sonst kann die Z-Buffer-Tiefe nicht
            // unterschieden werden
            gPoint vdPt1 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(KoordWcs(nInd1));
            gPoint vdPt2 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(KoordWcs(nInd2));
            gPoint vdPt3 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(KoordWcs(nInd3));
            // Each corner height is replaced by the point's Attribut minus its WCS height, so the
            // face shows the local elevation difference rather than the terrain. For example,
            // Attribut 105.0 and Z 102.5 give a corner at 2.5.
            vdPt1.z = Punkte[nInd1].Attribut - vdPt1.z;
            vdPt2.z = Punkte[nInd2].Attribut - vdPt2.z;
            vdPt3.z = Punkte[nInd3].Attribut - vdPt3.z;
            // Farbindex fuer Fuellfarbe des Flaechenelements
            if (dDelta > 0)
              nColorIndex = 2;   // rot
            else
              nColorIndex = 0;   // gruen
            vd3DFace vd3DFace = new vd3DFace(m_clVdDocument, vdPt1, vdPt2, vdPt3, vdPt3);
            vd3DFace.Layer = m_clVdDocument.Layers.FindName(szLayer);
            vd3DFace.PenColor.ColorIndex = (short)nColorIndex;
            if (Application.m_sDgmAlphaBlending != 255)
            {
              // Transparenz, 3DFace-Methode
              vd3DFace.PenColor.AlphaBlending = Application.m_sDgmAlphaBlending;
              vd3DFace.TransparencyMethod = vdFigure.TransparencyMethodEnum.byLayer;
            }
            // XData add
            Add_XData_Standard(vd3DFace, DGM_XDKZ_MAS_FL);
            // Element zeichnen
            aldenor.VDRAW.CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, vd3DFace);             
          }          
        }
      }
    }


    /// <summary>
    /// Aenderung der Hoehen (als 3D-Faces), die spaeter von CAD-Programm
    /// interpretiert werden. (neue Aufgabenstellung seit Ende 2015).
    /// Grund: nachtraegliches Volumenberechnen und zufaelliges klicken auf
    /// 3D-Flaeche sind wichtige Funktionalitaeten, die mit CAD we
    /// independent gelöst werden sollen.
    /// </summary>
    internal void DrawDg3(String szLayer)
    {
      // Datei lesen
      FileStream clReadStream = new FileStream(FileName_Dg3, FileMode.Open, FileAccess.Read);
      // The constructor throws when the file is missing. These null checks never trigger.
      if (clReadStream == null)
        return;
      BinaryReader clReader = new BinaryReader(clReadStream);
      if (clReader == null)
        return;
      // Kennung
      // Version laden
      int nVersion = 0;
      String sDgmVersion = "";
      // wegen zu langem String muss sichergestellt werden, dass der normale Fall zutrifft:
      char[] chArr = clReader.ReadChars(18);
      if (chArr[0] == 'G')
        sDgmVersion = new string(chArr);
      else
      {
        clReader.BaseStream.Position = 0; // Stream an den Anfang
        sDgmVersion = clReader.ReadString();
      }
      if (sDgmVersion.Contains(CL_melbeVik.DgmDGXversion))
        nVersion = System.Int32.Parse(sDgmVersion.Substring(11, 3));

      //Major Parameter bei min. V3.xxx
      if (nVersion != 3 && nVersion != 4 && nVersion < 5)
      {
        clReader.Close();
        return;
      }
      // DG3-Anzeige Version 3 oder 4
      if (nVersion == 3 || nVersion == 4)
      {
        DrawDg3_V3_V4(clReader, szLayer);
        clReader.Close();
        return;
      }
      // DG3-Anzeige nur Version 5 oder 6
      if (nVersion != 5 && nVersion != 6)
      {
        clReader.Close();
        return;
      }
      clReader.Close();
      // The version 5/6 triangles are loaded into a separate instance, so Punkte and Dreiecke of
      // this model are left unchanged. Only the point file name is carried over.
      CL_dorvoVioRAW clDgm = new CL_dorvoVioRAW(this.Application, m_clVdDocument);
      clDgm.FileName_Pkt = FileName_Pkt;
      clDgm.LoadKomplett_DG3(false);
      clDgm.DrawDg3_V5(szLayer);
    }


    /// <summary>
    /// Dialog starten
    /// </summary>
    public void DrawDialog()
    {
      // nur Bruchkanten/Innenrand und Aussenrand zeichnen
      Application.m_bShowMitBrk = (MitBruchkanten || MitInnenrand);
      Application.m_bShowMitRnd = MitAussenrand;
      Application.m_bShowMitPunkten = false;
      Application.m_bShowMitFarbe = false;
      //
      Frm_melbeVik_Show dialog = new Frm_melbeVik_Show(this, false, false);
      // The old model layers are only dropped and redrawn when the dialog is confirmed.
      if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        // evtl. DGM-Layer löschen 
        DropDgmInDwg();
        // zeichnen
        Draw();
      }
    }

    /// <summary>
    /// CAD-File laden und als DGM in CAD-Programm einzeichnen.
    /// </summary>
    /// <param name="csFileName">CAD-Filename inkl. Pfad</param>
    public void LoadIntoDrawing(String csFileName)
    {
      Clear();
      FileName_Pkt = csFileName;
      //
      if (LoadKomplett(false))
      {
        DrawDialog();
      }
    }

    /// <summary>
    /// Dreieck (TRIANG) als farbige Linien darstellen. (VectorDraw)
    /// </summary>
    /// <param name="clDreieck">Dreieck</param>
    /// <param name="clSysColor">anzuwendende Farbe beim Zeichnen</param>
    /// <param name="bHighLight">Darstellung hervorgehoben oder wie DGM</param>
    internal void GrDraw_Triang(aldenor.DGM.CL_melbeVik_TRIANG clDreieck, Color clSysColor, bool bHighLight)
    {
      int nInd1 = clDreieck.m_lIndPkt1;
      int nInd2 = clDreieck.m_lIndPkt2;
      int nInd3 = clDreieck.m_lIndPkt3;
      //
      aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_Init(m_clVdDocument);
      //
      Point3D p3daFrom = new Point3D(Punkte[nInd1].Koordinaten.X, Punkte[nInd1].Koordinaten.Y, Punkte[nInd1].Koordinaten.Z);
      Point3D p3daTo = new Point3D(Punkte[nInd2].Koordinaten.X, Punkte[nInd2].Koordinaten.Y, Punkte[nInd2].Koordinaten.Z);
      aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_AddLine(m_clVdDocument, p3daFrom, p3daTo, clSysColor);

      p3daFrom = new Point3D(Punkte[nInd2].Koordinaten.X, Punkte[nInd2].Koordinaten.Y, Punkte[nInd2].Koordinaten.Z);
      p3daTo = new Point3D(Punkte[nInd3].Koordinaten.X, Punkte[nInd3].Koordinaten.Y, Punkte[nInd3].Koordinaten.Z);
      aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_AddLine(m_clVdDocument, p3daFrom, p3daTo, clSysColor);

      p3daFrom = new Point3D(Punkte[nInd3].Koordinaten.X, Punkte[nInd3].Koordinaten.Y, Punkte[nInd3].Koordinaten.Z);
      p3daTo = new Point3D(Punkte[nInd1].Koordinaten.X, Punkte[nInd1].Koordinaten.Y, Punkte[nInd1].Koordinaten.Z);
      aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_AddLine(m_clVdDocument, p3daFrom, p3daTo, clSysColor);
      //
      aldenor.VDRAW.CL_aldenorVDRAW.GrDraw(m_clVdDocument);
    }

    /// <summary>
    /// gewaehlte Dreiecke (TRIANG) in gewuenschter Farbe darstellen.
    /// </summary>
    /// <param name="clDreieck1">Dreieck 1</param>
    /// <param name="clDreieck2">Dreieck 2</param>
    /// <param name="clSysColor">anzuwendende Farbe beim Zeichnen</param>
    /// <param name="bHighLight">Darstellung hervorgehoben oder wie DGM</param>
    internal void GrDraw_SelectedTriangles(aldenor.DGM.CL_melbeVik_TRIANG clDreieck1, aldenor.DGM.CL_melbeVik_TRIANG clDreieck2, Color clSysColor, bool bHighLight)
    {
      //
      aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_Init(m_clVdDocument);
      //
      int nInd1, nInd2, nInd3;
      Point3D p3daFrom, p3daTo;
      // Dreieck 1
      if (clDreieck1 != null)
      {
        nInd1 = clDreieck1.m_lIndPkt1;
        nInd2 = clDreieck1.m_lIndPkt2;
        nInd3 = clDreieck1.m_lIndPkt3;
        //
        p3daFrom = new Point3D(Punkte[nInd1].Koordinaten.X, Punkte[nInd1].Koordinaten.Y, Punkte[nInd1].Koordinaten.Z);
        p3daTo = new Point3D(Punkte[nInd2].Koordinaten.X, Punkte[nInd2].Koordinaten.Y, Punkte[nInd2].Koordinaten.Z);
        aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_AddLine(m_clVdDocument, p3daFrom, p3daTo, clSysColor);

        p3daFrom = new Point3D(Punkte[nInd2].Koordinaten.X, Punkte[nInd2].Koordinaten.Y, Punkte[nInd2].Koordinaten.Z);
        p3daTo = new Point3D(Punkte[nInd3].Koordinaten.X, Punkte[nInd3].Koordinaten.Y, Punkte[nInd3].Koordinaten.Z);
        aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_AddLine(m_clVdDocument, p3daFrom, p3daTo, clSysColor);

        p3daFrom = new Point3D(Punkte[nInd3].Koordinaten.X, Punkte[nInd3].Koordinaten.Y, Punkte[nInd3].Koordinaten.Z);
        p3daTo = new Point3D(Punkte[nInd1].Koordinaten.X, Punkte[nInd1].Koordinaten.Y, Punkte[nInd1].Koordinaten.Z);
        aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_AddLine(m_clVdDocument, p3daFrom, p3daTo, clSysColor);
      }
      //
      if (clDreieck2 != null)
      {
        // Dreieck 2
        nInd1 = clDreieck2.m_lIndPkt1;
        nInd2 = clDreieck2.m_lIndPkt2;
        nInd3 = clDreieck2.m_lIndPkt3;
        //
        p3daFrom = new Point3D(Punkte[nInd1].Koordinaten.X, Punkte[nInd1].Koordinaten.Y, Punkte[nInd1].Koordinaten.Z);
        p3daTo = new Point3D(Punkte[nInd2].Koordinaten.X, Punkte[nInd2].Koordinaten.Y, Punkte[nInd2].Koordinaten.Z);
        aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_AddLine(m_clVdDocument, p3daFrom, p3daTo, clSysColor);

        p3daFrom = new Point3D(Punkte[nInd2].Koordinaten.X, Punkte[nInd2].Koordinaten.Y, Punkte[nInd2].Koordinaten.Z);
        p3daTo = new Point3D(Punkte[nInd3].Koordinaten.X, Punkte[nInd3].Koordinaten.Y, Punkte[nInd3].Koordinaten.Z);
        aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_AddLine(m_clVdDocument, p3daFrom, p3daTo, clSysColor);

        p3daFrom = new Point3D(Punkte[nInd3].Koordinaten.X, Punkte[nInd3].Koordinaten.Y, Punkte[nInd3].Koordinaten.Z);
        p3daTo = new Point3D(Punkte[nInd1].Koordinaten.X, Punkte[nInd1].Koordinaten.Y, Punkte[nInd1].Koordinaten.Z);
        aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_AddLine(m_clVdDocument, p3daFrom, p3daTo, clSysColor);
      }
      //
      aldenor.VDRAW.CL_aldenorVDRAW.GrDraw(m_clVdDocument);
    }

    /// <summary>
    /// Dreieck (TRIANG) als farbige Linien darstellen. (VectorDraw)
    /// </summary>
    /// <param name="nIndTriang">Dreieck-Index</param>
    /// <param name="clSysColor">anzuwendende Farbe beim Zeichnen</param>
    /// <param name="bHighLight">Darstellung hervorgehoben oder wie DGM</param>
    internal void GrDraw_Triang(int nIndTriang, Color clSysColor, bool bHighLight)
    {
      GrDraw_Triang(Dreiecke[nIndTriang], clSysColor, bHighLight);
    }

    /// <summary>
    /// gewaehlte Dreiecke (TRIANG) in gewuenschter Farbe darstellen.
    /// </summary>
    /// <param name="nIndTriang1">Dreieck 1 - Index</param>
    /// <param name="nIndTriang2">Dreieck 2 - Index</param>
    /// <param name="clSysColor">anzuwendende Farbe beim Zeichnen</param>
    /// <param name="bHighLight">Darstellung hervorgehoben oder wie DGM</param>
    internal void GrDraw_SelectedTriangles(int nIndTriang1, int nIndTriang2, Color clSysColor, bool bHighLight)
    {
      // A negative index means that no triangle is selected in that slot.
      aldenor.DGM.CL_melbeVik_TRIANG clDreieck1 = (nIndTriang1 < 0 ? null : Dreiecke[nIndTriang1]);
      aldenor.DGM.CL_melbeVik_TRIANG clDreieck2 = (nIndTriang2 < 0 ? null : Dreiecke[nIndTriang2]);
      GrDraw_SelectedTriangles(clDreieck1, clDreieck2, clSysColor, bHighLight);
    }

    /// <summary>
    /// Dreieck (TRIANG) als farbige Linien darstellen. (VectorDraw)
    /// </summary>
    /// <param name="nIndTriang">Dreieck-Index</param>
    /// <param name="nColor">anzuwendende Farbe beim Zeichnen</param>
    /// <param name="bHighLight">Darstellung hervorgehoben oder wie DGM</param>
    internal void GrDraw_Triang(int nIndTriang, int nColor, bool bHighLight)
    {
      Color clSysColor = aldenor.VDRAW.CL_aldenorVDRAW.ColorIndexToSysColor(m_clVdDocument, nColor);
      GrDraw_Triang(Dreiecke[nIndTriang], clSysColor, bHighLight);
    }

    /// <summary>
    /// Draw: Zeichnen des Dreiecks-Netzes
    /// </summary>
    /// <param name="clSysColor">anzuwendende Farbe beim Zeichnen</param>
    /// <param name="bHighLight">Dreiecke (true) oder Punkte hervorgehoben (false) zeichnen</param>
    internal void GrDraw(Color clSysColor, bool bHighLight)
    {
      //reDraw
      m_clVdDocument.Redraw(true);
      aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_Init(m_clVdDocument);

      for (int i = 0; i < Punkte.Count; i++)
      {
        // Each edge is drawn from both of its end points, so shared edges are drawn twice.
        if (Punkte[i].AnzKanten != 0)
        {
          for (int k = 0; k < Punkte[i].AnzKanten; k++)
          {
            int nInd = Punkte[i].IndexPunkt2(k);
            Point3D p3daFrom = new Point3D(Punkte[i].Koordinaten.X, Punkte[i].Koordinaten.Y, Punkte[i].Koordinaten.Z);
            Point3D p3daTo = new Point3D(Punkte[nInd].Koordinaten.X, Punkte[nInd].Koordinaten.Y, Punkte[nInd].Koordinaten.Z);
            aldenor.VDRAW.CL_aldenorVDRAW.GrDraw_AddLine(m_clVdDocument, p3daFrom, p3daTo, clSysColor);
          }
        }
      }
      aldenor.VDRAW.CL_aldenorVDRAW.GrDraw(m_clVdDocument);
    }

    /// <summary>
    /// Draw: Zeichnen des Dreiecks-Netzes
    /// </summary>
    /// <param name="nColor">anzuwendende Farbe beim Zeichnen</param>
    /// <param name="bHighLight">Dreiecke (true) oder Punkte hervorgehoben (false) zeichnen</param>
    internal void GrDraw(int nColor, bool bHighLight)
    {
      m_clVdDocument.Redraw(true);
      //
      Color clSysColor = aldenor.VDRAW.CL_aldenorVDRAW.ColorIndexToSysColor(m_clVdDocument, nColor);
      GrDraw(clSysColor, bHighLight);
    }

    /// <summary>
    /// Draw: Zeichnen des Dreiecks-Netzes
    /// </summary>
    /// <param name="clSysColor">anzuwendende Farbe beim Zeichnen</param>
    /// <param name="bHighLight">Dreiecke (true) oder Punkte hervorgehoben (false) zeichnen</param>
    /// <param name="bRegenDGM">zuerst DGM regenerieren</param>
    internal void GrDraw(Color clSysColor, bool bHighLight, bool bRegenDGM)
    {
      // With regeneration the colour and highlight arguments are ignored, and the model is redrawn
      // with its normal settings.
      if (bRegenDGM)
      {
        DropDgmInDwg();
        Draw();
      }
      else
      {
        GrDraw(clSysColor, bHighLight);
      }
    }

    /// <summary>
    /// Draw: Zeichnen des Dreiecks-Netzes
    /// </summary>
    /// <param name="nColor">anzuwendende Farbe beim Zeichnen</param>
    /// <param name="bHighLight">Dreiecke (true) oder Punkte hervorgehoben (false) zeichnen</param>
    /// <param name="bRegenDGM">zuerst DGM regenerieren</param>
    internal void GrDraw(int nColor, bool bHighLight, bool bRegenDGM)
    {
      if (bRegenDGM)
      {
        DropDgmInDwg();
        Draw();
      }
      else
      {
        GrDraw(nColor, bHighLight);
      }
    }



    /// <summary>
    /// Zoom auf DGM-Ausdehnung
    /// </summary>
    public void Zoom()
    {
      // Plotbereiche setzen
      double deltaR = Math.Abs(this.R_max - this.R_min) * 0.1;
      double deltaH = Math.Abs(this.H_max - this.H_min) * 0.1;
      Point3D pt1;
      pt1 = new Point3D(this.R_min - deltaR, this.H_min - deltaH, 0.0f);
      Point3D pt2;
      pt2 = new Point3D(this.R_max + deltaR, this.H_max + deltaH, 0.0f);
      aldenor.VDRAW.CL_aldenorVDRAW.ZoomWindow(m_clVdDocument, pt1, pt2);
    }

  

    /// <summary>
    /// Triangulation durchfuehren.
    /// anschliessend DGM in Datei speichern
    /// </summary>
    /// <param name="csAktCmdName">Name des aktuell laufenden Kommandos</param>
    /// <returns>true=Triangulation erfolgreich; false=Triangulation abgebrochen</returns>
    internal bool Triangulation(String csAktCmdName)
    {
      // The error file stays open for the whole run and is closed on every path, whether or not
      // triangulation succeeds.
      OpenErrorDatei(csAktCmdName);
      PrintMessage(Properties.dorvoVioRes.IDS_DGM_32368, csAktCmdName);
      if (this.ImBksTrianguliert)
        PrintMessage(Properties.dorvoVioRes.IDS_DGM_32375, csAktCmdName);
      PrintMessage(this.MitBruchkanten ? Properties.dorvoVioRes.IDS_DGM_32369 : Properties.dorvoVioRes.IDS_DGM_32370, csAktCmdName);
      PrintMessage(this.MitAussenrand ? Properties.dorvoVioRes.IDS_DGM_32371 : Properties.dorvoVioRes.IDS_DGM_32372, csAktCmdName);
      PrintMessage(this.MitDatencheck? Properties.dorvoVioRes.IDS_DGM_32373 : Properties.dorvoVioRes.IDS_DGM_32374, csAktCmdName);
      PrintMessage(string.Format(Properties.dorvoVioRes.IDS_DGM_32367, csAktCmdName, Application.m_dPktFangRadius), csAktCmdName);

      bool Result = LoadAndPrepareData();
      if (Result)
      {
        m_clVdDocument.Prompt("\r\n" + string.Format(Properties.dorvoVioRes.IDS_DGM_32366, csAktCmdName, Punkte.Count));
        // The null prompt ends the line after the point count message.
        m_clVdDocument.Prompt(null);
        // The model is only saved after a successful triangulation.
        Result = DoTriangulation(true);
        if (Result)
          SaveDgmToFile();
      }
      
      CloseErrorDatei(csAktCmdName);
      return Result;
    }

    /// <summary>
    /// Laden und Vorbereiten der Daten.
    /// </summary>
    /// <param name="csAktCmdName">Name des aktuell laufenden Kommandos</param>
    /// <returns>true=Triangulation erfolgreich; false=Laden/Vorbereiten abgebrochen</returns>
    internal bool PrepareOrgData(String csAktCmdName)
    {
      OpenErrorDatei(csAktCmdName);
      PrintMessage(Properties.dorvoVioRes.IDS_DGM_32384, csAktCmdName);
      if (this.ImBksTrianguliert)
        PrintMessage(Properties.dorvoVioRes.IDS_DGM_32375, csAktCmdName);
      PrintMessage(this.MitBruchkanten ? Properties.dorvoVioRes.IDS_DGM_32369 : Properties.dorvoVioRes.IDS_DGM_32370, csAktCmdName);
      PrintMessage(this.MitAussenrand ? Properties.dorvoVioRes.IDS_DGM_32371 : Properties.dorvoVioRes.IDS_DGM_32372, csAktCmdName);
      PrintMessage(this.MitDatencheck ? Properties.dorvoVioRes.IDS_DGM_32373 : Properties.dorvoVioRes.IDS_DGM_32374, csAktCmdName);
      PrintMessage(string.Format(Properties.dorvoVioRes.IDS_DGM_32367, csAktCmdName, Application.m_dPktFangRadius), csAktCmdName);

      bool Result = LoadAndPrepareData();

      CloseErrorDatei(csAktCmdName);
      return Result;
    }



    /// <summary>
    /// Teilmenge definieren.
    /// </summary>
    /// <param name="clPktMin">unterer, linker Punkt des Bereichs</param>
    /// <param name="clPktMax">oberer, rechter Punkt des Bereichs</param>
    /// <returns>neues DGM oder null im Fehlerfall</returns>
    public aldenor.DGM_VD.CL_dorvoVioRAW CreateSubNet(Point3D clPktMin, Point3D clPktMax)
    {
      aldenor.DGM_VD.CL_dorvoVioRAW CL_DGM = new aldenor.DGM_VD.CL_dorvoVioRAW(Application, m_clVdDocument);
      // On failure no partly filled model is returned.
      if (iCreateSubNet(CL_DGM, clPktMin, clPktMax) == false)
        return null;
      //
      return CL_DGM;
    }
  } // CL_dorvoVioRAW 
} // namespace aldenor.DGM_VD
