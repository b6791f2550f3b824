/*
 * Deletes contour and contour-text entities from the layers flagged on contour styles, and runs
 * the contour-creation dialog loop, which offers that deletion before each generation run. It also
 * draws a colour-scale legend as a rotated frame with swatches and labels, and linearly
 * interpolates out-of-range heights along a polyline. The command-line routines digitize block
 * symbols, digitize a polygon with a live preview, and join two open polylines at their nearest
 * ends. The fields m_clVdDocument, m_csAktDigiLayer, m_csAktDigiPktSymbol, m_dAktDigiMassstab and
 * m_dAktDigiHoehe carry layer, symbol, scale and current height between the settings dialog and
 * the digitizing commands.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace aldenor.DGM_VD;

/// <summary>
/// Allgemeine VectorDraw-Funktionen.
/// </summary>
public partial class CL_dorvoVioRAW : DGM.CL_melbeVik
   {
   /// <summary>Methode löscht Höhenlinien/Texte-Layer.</summary>
   /// <param name="eWhichLayer">Welche Layer (alle, die ausgewählten).</param>
   /// <param name="eWhatToDelete">Welche Layerinhalte löschen (Höhenlinien, Texte).</param>
   public void DelIsoLayer( DGM.eDgmDelLayer eWhichLayer, DGM.eDgmDelLayerItems eWhatToDelete )
      {
      int iK;
      double dHoehe;
      DGM.CL_melbeVik_ContourStyle clContSty;

      // welcher Layer wird gelöscht
      switch ( eWhichLayer )
         {
         // Custom walks the contour list in order and acts only on entries whose DelLayer flag is
         // set; contour entities are removed with DGM_XDKZ_ISO, and the DGM_XDKZ_ISOTXT pass runs
         // only when eWhatToDelete is Contours.
         case DGM.eDgmDelLayer.Custom:
            for ( iK = 0; iK < Application.Contours.Count; iK++ )
               {
               if ( true == Application.Contours[iK].DelLayer )
                  {
                  DropOnLayer( Application.Contours[iK].FullLayer, 
                               DGM_XDKZ_ISO, eWhatToDelete );
                  if ( DGM.eDgmDelLayerItems.Contours == eWhatToDelete ) 
                     {
                     DropOnLayer( Application.Contours[iK].FullLayer,
                                  DGM_XDKZ_ISOTXT, eWhatToDelete );
                     }
                  // Clearing the flag here, and on every later entry with the same FullLayer,
                  // means each layer is dropped once even when several contours share it; an entry
                  // later in the list with an equal layer is never processed again.
                  Application.Contours[iK].DelLayer = false;
                  // Entfernung auch bei den nächsten Linien erledigen, die den gleichen Layer benutzen
                  for ( int i = (iK + 1); i < Application.Contours.Count; i++ )
                     {
                     if ( Application.Contours[i].FullLayer.Equals( Application.Contours[iK].FullLayer ) )
                        {
                        Application.Contours[i].DelLayer = false;
                        }
                     }
                  }
               }
            break;
         // ColorScale walks heights from MinContour to MaxContour in Step increments and asks
         // GetStyle for each, e.g. Min 100, Max 110, Step 5 gives 100, 105, 110; heights with no
         // style are skipped.
         case DGM.eDgmDelLayer.ColorScale:
            dHoehe = Application.Contours.MinContour;
            while ( dHoehe <= Application.Contours.MaxContour )
               {
               clContSty = Application.Contours.GetStyle( dHoehe );
               if ( (null != clContSty) && ( true == clContSty.DelLayer) )
                  {
                  DropOnLayer( clContSty.FullLayer,
                               DGM_XDKZ_ISO, eWhatToDelete );
                  if ( DGM.eDgmDelLayerItems.Contours == eWhatToDelete )
                     {
                     DropOnLayer( clContSty.FullLayer,
                                  DGM_XDKZ_ISOTXT, eWhatToDelete );
                     }
                  // The style flag and every contour flag on the same FullLayer are cleared, so a
                  // second height mapping to the same layer finds DelLayer false and does nothing.
                  clContSty.DelLayer = false;
                  // Entfernung auch bei den nächsten Linien erledigen, die den gleichen Layer benutzen
                  for ( int i = 0; i < Application.Contours.Count; i++ )
                     {
                     if ( Application.Contours[i].FullLayer.Equals( clContSty.FullLayer ) )
                        {
                        Application.Contours[i].DelLayer = false; ;
                        }
                     }
                  }
               dHoehe += Application.Contours.Step;
               }
            break;
         // NoLayer deletes nothing and only resets every contour's DelLayer flag, so no stale
         // selection carries into a later call.
         case DGM.eDgmDelLayer.NoLayer:
            for ( iK = 0; iK < Application.Contours.Count; iK++ )
               {
               Application.Contours[iK].DelLayer = false;
               }
            break;
         }
      }
   /// <summary>Dialog löscht Höhenlinien/Texte-Layer.</summary>
   /// <returns>DialogResult</returns>
   public DialogResult Dlg_DelIsoLayer()
      {
      // Prepare_DelIsoLayer decides whether a dialog is needed: None aborts with Cancel, No means
      // no dialog is needed and reports OK, any other result continues to the layer dialog.
      DialogResult ret = Prepare_DelIsoLayer();
      if ( DialogResult.None == ret )
         {
         return DialogResult.Cancel; // kein Zusammenlegen 
         }
      if ( DialogResult.No == ret )
         {
         return DialogResult.OK; // alles erledigt, Rücksprung zum Aufrufenden
         }

      // Dialog
      Frm_melbeVik_DelLayerIso clDlg = new();
      // Closing the layer dialog with anything but OK cancels without touching any layer; on OK
      // its DelLayer and DelLayerItems choices go straight to DelIsoLayer.
      if ( DialogResult.OK != clDlg.ShowDialog() )
         {
         return DialogResult.Cancel;
         }
      // der eigentliche Aufruf der Methode
      DelIsoLayer( clDlg.DelLayer,clDlg.DelLayerItems );

      return DialogResult.OK;
      }
   /// <summary>Methode fordert zum Anlegen der Isolinienlayer auf.</summary>
   /// <param name="csLayer">Layer.</param>
   /// <returns>Ja/Nein.</returns>
   public bool Action_CreateContourLines(string csLayer)
      {
      // One dialog instance is created before the loop and shown again on each pass, so values
      // entered in it stay as the start values of the next run.
      Frm_melbeVik_Isolinien clDlg = new( this, E_melbeVik_DlgColor.ShowBoth );
      var eUserResp = DialogResult.OK;
      // Each pass shows the contour dialog, offers layer deletion, generates the lines, and then
      // asks Yes/No whether to run again; Cancel in either dialog or No ends the loop.
      do
         {
         // Dialoge
         if ( DialogResult.OK != clDlg.ShowDialog() )
            {
            break;
            }
         // A Cancel from the deletion step ends the loop before CreateContourLines, so no contours
         // are generated in that pass.
         eUserResp = Dlg_DelIsoLayer();
         if ( DialogResult.Cancel == eUserResp )
            {
            break;
            }

         // Isoliniengenerierung
         CreateContourLines();

         eUserResp = MessageBox.Show( DGM_VD.Properties.dorvoVioRes.IDS_DGM_32460, 
                                           DGM_VD.Properties.dorvoVioRes.IDS_DGM_30102, 
                                           MessageBoxButtons.YesNo );
         } while ( DialogResult.Yes == eUserResp );

      // The result is true whether the user generated lines or cancelled at the first dialog.
      return true;
      }
   /// <summary>Zeichnet die Farbskala als Legende.</summary>
   /// <param name="clVdDocument">VectorDraw-Dokument</param>
   /// <param name="clColorScale">Farbskala</param>
   /// <param name="csHeader">Überschrift</param>
   /// <param name="clPointBottomLeft">Start -Linkspunkt</param>
   /// <param name="dTextHeight">Texthöhe</param>
   /// <param name="csLayer">Name des Layers</param>
   /// <param name="dRotationMathRad">Rotation mathematisch negativer Drehsinn in Rad</param>
   public static void DrawLegend_ColorScale( VectorDraw.Professional.vdObjects.vdDocument clVdDocument,
                                             DGM.CL_melbeVik_ColorScale clColorScale,
                                             string csHeader,
                                             GEO.Point3D clPointBottomLeft,
                                             double dTextHeight,
                                             string csLayer,
                                             double dRotationMathRad)
      {
      // All sizes derive from dTextHeight h: each row is 1.5h high; the initial widths are
      // replaced once the widest value label is known.
      double dWidthAll = 2 * dTextHeight;    // Gesamtschriftbreite
      double dWidth = 10 * dTextHeight;    // Breite für den Rahmen
      double dWidthRange = 0;
      string csTxt = string.Empty;
      double dRowHigh = 1.5 * dTextHeight;

      // Measures every value formatted with two decimals so the value column fits the longest
      // label.
      for ( int i = 0; i < clColorScale.Count; i++ )
         {
         csTxt = string.Format( "{0:F2}", clColorScale[i].Value );
         dWidthRange = Math.Max( dWidthRange, VDRAW.CL_aldenorVDRAW.GetStringLength( clVdDocument, csTxt, dTextHeight ) );
         }
      // Frame width is the widest label plus 7h: h left margin, 2h swatch, 3h for the comparison
      // sign and gap, label, and h right margin.
      dWidth = dWidthRange + 7 * dTextHeight;
      // Frame height is (Count−1)·1.5h + 3h, plus 1.5h for a header; e.g. Count 3, h 1 gives 6, or
      // 7.5 with a header.
      dWidthAll = (clColorScale.Count - 1) * dRowHigh + 3 * dTextHeight;    // ohne Rand
      if ( !String.IsNullOrEmpty( csHeader ) )
         {
         dWidthAll += dRowHigh;
         }

      // Rahmen
      GEO.Point3D[] vekPoints = new GEO.Point3D[ 4 ];
      GEO.Point3D[] vekRotate = new GEO.Point3D[ 4 ];
      GEO.Point3D pointText = new();
      GEO.Point3D pointValue = new();
      GEO.Point3D pointTextRot = new();
      GEO.Point3D pointValueRot = new();
      GEO.Point3D pointRef = new( clPointBottomLeft );

      // Corners are built unrotated and counter-clockwise from the bottom-left point; corner 0 is
      // the rotation centre, so only corners 1 to 3 are rotated.
      vekPoints[ 0 ] = new GEO.Point3D( clPointBottomLeft );
      vekPoints[ 1 ] = new GEO.Point3D( clPointBottomLeft.X + dWidth, clPointBottomLeft.Y, clPointBottomLeft.Z );
      vekPoints[ 2 ] = new GEO.Point3D( clPointBottomLeft.X + dWidth, 
                                                  clPointBottomLeft.Y + dWidthAll,
                                                  clPointBottomLeft.Z );
      vekPoints[ 3 ] = new GEO.Point3D( clPointBottomLeft.X , 
                                                  clPointBottomLeft.Y + dWidthAll,
                                                  clPointBottomLeft.Z );

      vekRotate[ 0 ] = new GEO.Point3D( );
      vekRotate[ 1 ] = new GEO.Point3D( );
      vekRotate[ 2 ] = new GEO.Point3D( );
      vekRotate[ 3 ] = new GEO.Point3D( );

      // The rotated corners are passed to the closed polyline call right after, and their X and Y
      // are overwritten afterwards when the swatch rectangle is set up.
      GEO.aldenorGeo.Rotate( vekPoints[ 1 ], pointRef, dRotationMathRad );
      GEO.aldenorGeo.Rotate( vekPoints[ 2 ], pointRef, dRotationMathRad );
      GEO.aldenorGeo.Rotate( vekPoints[ 3 ], pointRef, dRotationMathRad );

      // Draws the black closed frame.
      VDRAW.CL_aldenorVDRAW.CreatePolyline2D( clVdDocument,
                                             vekPoints,
                                             0, 4,
                                             clPointBottomLeft.Z,
                                             VectorDraw.Professional.Constants.VdConstSplineFlag.SFlagNONE,
                                             true, 0, csLayer,
                                             Color.Black, null);

      // Reuses the corner array as the first swatch rectangle in unrotated coordinates: it starts
      // h right of and 0.5h below the bottom-left point and is 2h wide and h high; the loop raises
      // it by one row before drawing.
      vekPoints[ 0 ].X += dTextHeight;
      vekPoints[ 0 ].Y -= 0.5 * dTextHeight;
      vekPoints[ 1 ].X = (vekPoints[ 0 ].X) + 2 * dTextHeight;
      vekPoints[ 1 ].Y = vekPoints[ 0 ].Y;
      vekPoints[ 2 ].X = vekPoints[ 1 ].X;
      vekPoints[ 2 ].Y = vekPoints[ 1 ].Y + dTextHeight;
      vekPoints[ 3 ].X = vekPoints[ 0 ].X;
      vekPoints[ 3 ].Y = vekPoints[ 2 ].Y;
      // The comparison sign is centred 1.5h right of the swatch, i.e. at bottom-left X + 4.5h.
      pointText.Set( vekPoints[ 1 ].X + 1.5 * dTextHeight,
                     vekPoints[ 0 ].Y,
                     vekPoints[ 0 ].Z );
      // The value is right-justified at bottom-left X + 6h + widest label, which leaves h to the
      // frame edge.
      pointValue.Set( vekPoints[ 1 ].X + 3 * (dTextHeight) + dWidthRange,
                      vekPoints[ 0 ].Y,
                      vekPoints[ 0 ].Z );

      // Items are drawn from the last one upwards, so the last item sits at the bottom and item 0
      // at the top; with Count 3 and h 1 the swatches span Y+1 to Y+2, Y+2.5 to Y+3.5 and Y+4 to
      // Y+5, leaving h below the frame top.
      for ( int i = clColorScale.Count - 1; 0 <= i; i--)
         {
         for ( int j = 0; j < 4; j++ )
            {            
            // The working points stay unrotated so each row moves along the legend's own vertical
            // axis; only the copies in vekRotate are rotated for drawing.
            vekPoints[ j ].Y += dRowHigh;
            vekRotate[j].Set( vekPoints[ j ] );
            GEO.aldenorGeo.Rotate( vekRotate[ j ], pointRef, dRotationMathRad );
            }

         // Sign and value move by the same row height, so their text centres sit at the height of
         // the swatch's lower edge.
         pointText.Y = pointText.Y + dRowHigh;
         pointValue.Y = pointValue.Y + dRowHigh;

         pointTextRot.Set( pointText );
         pointValueRot.Set( pointValue );
         GEO.aldenorGeo.Rotate( pointTextRot, pointRef, dRotationMathRad );
         GEO.aldenorGeo.Rotate( pointValueRot, pointRef, dRotationMathRad );

         VDRAW.CL_aldenorVDRAW.CreatePolyline2D( clVdDocument,
                                             vekRotate,
                                             0, 4,
                                             clPointBottomLeft.Z,
                                             VectorDraw.Professional.Constants.VdConstSplineFlag.SFlagNONE,
                                             true, VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid,
                                             0, csLayer,
                                             clColorScale[i].Color.SysColor, null);

         // IsGreaterEqualItem selects ">=" for the item, otherwise "<".
         csTxt = ( true == clColorScale[ i ].IsGreaterEqualItem ) ? ">=" : "<";
         VDRAW.CL_aldenorVDRAW.CreateText( clVdDocument,pointTextRot, csTxt,
                                       VectorDraw.Professional.Constants.VdConstVerJust.VdTextVerCen,
                                       VectorDraw.Professional.Constants.VdConstHorJust.VdTextHorCenter,
                                       dTextHeight, dRotationMathRad, csLayer, Color.Black, null );
         // Same two-decimal format as the width measurement, so the label fits the reserved
         // column.
         csTxt = string.Format( "{0:F2}", clColorScale[ i ].Value );
         VDRAW.CL_aldenorVDRAW.CreateText( clVdDocument,pointValueRot, csTxt,
                                       VectorDraw.Professional.Constants.VdConstVerJust.VdTextVerCen,
                                       VectorDraw.Professional.Constants.VdConstHorJust.VdTextHorRight,
                                       dTextHeight, dRotationMathRad, csLayer, Color.Black, null );
         }

      // Überschrift
      if ( !String.IsNullOrEmpty( csHeader ) )
         {
         // After the loop corner 0 is at the top swatch's lower edge; one more row places the
         // left-justified header 2h below the top of the enlarged frame.
         vekPoints[ 0 ].Y += dRowHigh;
         vekRotate[ 0 ].Set( vekPoints[ 0 ] );
         GEO.aldenorGeo.Rotate( vekRotate[ 0 ], pointRef, dRotationMathRad );
         VDRAW.CL_aldenorVDRAW.CreateText( clVdDocument, vekRotate[ 0 ], csHeader,
                                      VectorDraw.Professional.Constants.VdConstVerJust.VdTextVerCen,
                                      VectorDraw.Professional.Constants.VdConstHorJust.VdTextHorLeft,
                                      dTextHeight, dRotationMathRad, csLayer, Color.Black, null );
         }
      }
   /// <summary>Zeichnet die Farbskala als Legende per Dialog.</summary>
   /// <param name="clVdDocument">VectorDraw-Dokument</param>
   /// <param name="clColorScale">Farbskala</param>
   /// <param name="csHeader">Überschrift</param>
   /// <param name="dTextHeight">Texthöhe</param>
   /// <param name="csLayer">Name des Layers</param>
   /// <param name="dRotationMathRad">Rotation mathematisch negativer Drehsinn in Rad</param>
   /// <param name="p_csPrompt">Prompt für die Eigabe des Startpunkts</param>
   public static void DrawLegend_ColorScaleDialog( VectorDraw.Professional.vdObjects.vdDocument clVdDocument,
                                                   DGM.CL_melbeVik_ColorScale clColorScale,
                                                   string csHeader,
                                                   double dTextHeight,
                                                   string csLayer,
                                                   double dRotationMathRad,
                                                   string p_csPrompt)
      {
      VectorDraw.Geometry.gPoint pointBottomLeft = new();
      GEO.Point3D clPointLeftBottom;
   
      // If the point pick does not return Success, nothing is drawn.
      if ( VectorDraw.Actions.StatusCode.Success != VDRAW.CL_aldenorVDRAW.GetPoint( clVdDocument,
                                                                 out pointBottomLeft, 
                                                                 p_csPrompt ) )
         {
         return;
         }
      // Copies the picked point into a Point3D, which is used as the legend's bottom-left corner
      // and rotation centre.
      clPointLeftBottom = new( pointBottomLeft.x, pointBottomLeft.y, pointBottomLeft.z );
      DrawLegend_ColorScale( clVdDocument, clColorScale, csHeader, clPointLeftBottom,
	                         dTextHeight, csLayer, dRotationMathRad );
      }
   /// <summary>Interpoliert Polygonpunkte, die numerisch nicht bestimmt werden konnten.</summary>
   /// <param name="clPolyPunkte">Höhenlinie mit nummerisch bestimmten Höhenlinien.</param>
   /// <param name="dMinHoehe">Minimalwert für eine gültige Höhe.</param>
   /// <param name="dMaxHoehe">Maximalwert für eine gültige Höhe.</param>
   private void InterpoliereUndefHoehen( GEO.PolyLine3D clPolyPunkte,
                                double dMinHoehe,
                                double dMaxHoehe )
      {
      int iIndexVon;
      int iIndexBis;    // Bereich der undef. Höhen
      double dFlaeche;
      double dPolyDistAkt = 0;

      // Interpolation, Anfangs- und Endwerte interpolieren kann entfallen

      iIndexVon = 0;
      // A point counts as undefined when its Z lies outside dMinHoehe..dMaxHoehe; each pass finds
      // one run of undefined points, interpolates it from its defined neighbours, and continues
      // the search from the run's end until the last point is reached.
      while ( iIndexVon < clPolyPunkte.Count )
         {
         // Schleife: Undefinierte Höhenwerte (Start)
         while ( (iIndexVon < clPolyPunkte.Count - 1) && 
                  ( (clPolyPunkte[ iIndexVon ].Z >= dMinHoehe) && (clPolyPunkte[ iIndexVon ].Z <= dMaxHoehe)) )
            {
            iIndexVon += 1;
            }

         // The search stops at the last index, so reaching it ends the method, including when only
         // the last point is undefined or the list has one point; an empty list never enters the
         // loop.
         if ( iIndexVon == (clPolyPunkte.Count - 1) )
            {
            return;
            }

         // Scans forward to the first defined point after the run; if none exists the last point
         // becomes the right anchor even though its Z is out of range.
         iIndexBis = iIndexVon + 1;
         // Schleife: Undefinierte Höhenwerte (Ende)
         while ( (iIndexBis <= (clPolyPunkte.Count - 1)) && 
                    ( (clPolyPunkte[ iIndexBis ].Z < dMinHoehe) || 
                       (clPolyPunkte[ iIndexBis ].Z > dMaxHoehe )) )
            {
            iIndexBis++;
            }

         if ( iIndexBis == clPolyPunkte.Count )
            {
            iIndexBis--;
            }
         // Ende: Undef. Höhenwerte
         if ( iIndexVon == 0 )
            {
            // When the run starts at index 0, point 0 serves as the left anchor and keeps its own
            // Z, so interpolation always has a previous point.
            iIndexVon++;
            }

         // Berechnung der Fläche
         dFlaeche = 0;
         // Sums the 2D path length from the left anchor (iIndexVon−1) to the right anchor
         // (iIndexBis), measured along the polyline rather than as a straight line.
         for ( int i = iIndexVon; i <= iIndexBis; i++ )
            {
            dFlaeche += clPolyPunkte[ i - 1 ].Distance2D( clPolyPunkte[ i ] );
            }

         // Interpolation möglich
         double dDeltaHoehe;
         // A zero path length, such as coincident points, leaves the run unchanged.
         if ( dFlaeche != 0 )
            {
            // Z grows in proportion to the distance travelled: anchors Z 10 and 20, segment
            // lengths 2 and 3 give dFlaeche 5, and the middle point gets 10 + 10/5·2 = 14.
            dDeltaHoehe = clPolyPunkte[ iIndexBis ].Z - clPolyPunkte[ iIndexVon - 1 ].Z;
            dPolyDistAkt = 0;
            // Poly-Punkte interpolieren
            for ( int i = iIndexVon; i < iIndexBis; i++ )
               {
               // The running distance is accumulated before use, so each point gets the length
               // from the left anchor up to itself; the right anchor is excluded from the loop and
               // keeps its Z.
               dPolyDistAkt += clPolyPunkte[ i - 1 ].Distance2D( clPolyPunkte[ i ] );
               clPolyPunkte[ i ].Z = clPolyPunkte[ iIndexVon - 1 ].Z + (((dDeltaHoehe) / dFlaeche) * dPolyDistAkt);
               }
            }

         // weiter ab dem Ende des bearbeiteten Bereichs
         iIndexVon = iIndexBis;
         }
      }

   /// <summary>Eigendlicher Kommandodialog.</summary>
   /// <param name="csCmdText">DialogText.</param>
   /// <param name="dAktHoehe">Höhe Zeiger.</param>
   /// <returns>Status.</returns>
   internal VectorDraw.Actions.StatusCode CmdLineDlg_DigiGetHoehe( string csCmdText,
                                                                 ref double dAktHoehe )
      {
      VectorDraw.Actions.StatusCode iRetCode = VectorDraw.Actions.StatusCode.KeyWord;
      double dBuf = 0;
      string sDblBuf;
      string[] sesKeywords = new string[] { DGM_VD.Properties.dorvoVioRes.KeyWord_Text };

      // The prompt shows the command text and the current height, formatted with the invariant
      // culture so the decimal separator matches the parsing below.
      sDblBuf = string.Format( (IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture ),
                               DGM_VD.Properties.dorvoVioRes.IDS_DGM_32165,
                               csCmdText, dAktHoehe );

      // Eingabering
      string sBuf;
      // Only the text keyword is offered as a command option; an empty answer keeps the current
      // height.
      m_clVdDocument.ActionUtility.SetAcceptedStringValues( sesKeywords, string.Empty );
      m_clVdDocument.Prompt( sDblBuf );
      sBuf = m_clVdDocument.ActionUtility.getUserString();
      m_clVdDocument.Prompt( null );

      // A null string means the input was aborted and maps to Cancel; the caller treats Cancel as
      // skipping the current point.
      if ( null == sBuf )
         {
         // Commandioptionen
         return VectorDraw.Actions.StatusCode.Cancel;
         }

      // An empty entry (Enter alone) keeps dAktHoehe and reports Success.
      if ( string.IsNullOrEmpty( sBuf ) )
         {
         // Returnanweisung, Beginn Zeichnen
         return VectorDraw.Actions.StatusCode.Success;
         }

      // The text keyword lets the user pick a drawing entity and take the height from its text.
      if ( sBuf.Equals( KeyWord( DGM_VD.Properties.dorvoVioRes.KeyWord_Text ) ) )
         {
         // Text auf dem Bildschirm selektieren
         VectorDraw.Geometry.gPoint pntBuf = null;
         VectorDraw.Professional.vdPrimaries.vdFigure clTextObj = null;

         sDblBuf =  string.Format( DGM_VD.Properties.dorvoVioRes.IDS_DGM_32167, csCmdText );
         m_clVdDocument.Prompt( sDblBuf );
         // The status of the entity pick becomes the return value of this branch, including
         // Success when the picked text is not a number and the height stays unchanged.
         iRetCode = m_clVdDocument.ActionUtility.getUserEntity( out clTextObj, out pntBuf );
         m_clVdDocument.Prompt( null );

         // Only a text entity is parsed, with the invariant culture and NumberStyles.Number, so
         // "12.5" works but "12,5" is not read as 12.5.
         if ( iRetCode == VectorDraw.Actions.StatusCode.Success )
            {
            // Objekt selektiert
            if ( VDRAW.CL_aldenorVDRAW.IsTextObject( clTextObj ) )
               {
               // Text enthalten
               if ( true == double.TryParse( VDRAW.CL_aldenorVDRAW.GetText( clTextObj ),
                                                                (System.Globalization.NumberStyles) 
                                                                System.Globalization.NumberStyles.Number,
                                                                 (IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture ),
                                                                 out dBuf ) )
                  {
                  dAktHoehe = dBuf;
                  }
               }
            else
               {
               // Kein Text selektiert
               sDblBuf = string.Format( DGM_VD.Properties.dorvoVioRes.IDS_DGM_32168 , csCmdText );
               // For a non-text entity a message is printed and the prompt is reset; the height
               // stays as it was.
               m_clVdDocument.Prompt( "\r\n" + sDblBuf );
               m_clVdDocument.Prompt( null );
               }
            }
         }
      // unbekannte returnattribute                    
      else if ( true == double.TryParse( sBuf,
                                        (System.Globalization.NumberStyles) 
                                        System.Globalization.NumberStyles.Number,
                                        (IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture ),
                                        out dBuf ) )
         {
         // Typed numbers are parsed the same way as picked text.
         dAktHoehe = dBuf;
         return VectorDraw.Actions.StatusCode.Success;
         }

      // Unparseable input ends here with the starting KeyWord status, which the points command
      // treats like any status other than Cancel.
      return iRetCode;
      }

   /// <summary>Dialog zur Einstellung von Layer, Symbol und Höhe.</summary>
   internal void Dlg_QueryPunktsymbol()
      {
      // The dialog starts with the current layer, symbol, scale and height, so closing it with OK
      // and no edits keeps them.
      Frm_melbeVik_GetPunktSymbol clDlg = new( m_clVdDocument,
                                             Application,
                                             string.Empty,
                                             m_csAktDigiLayer,
                                             m_csAktDigiPktSymbol,
                                             m_dAktDigiMassstab,
                                             m_dAktDigiHoehe );

      // Only OK copies the values back; the dialog's TextHoehe becomes m_dAktDigiHoehe, which is
      // the Z of later inserted points.
      if ( DialogResult.OK == clDlg.ShowDialog() )
         {
         m_csAktDigiLayer = clDlg.Layer;
         m_csAktDigiPktSymbol = clDlg.SymbolName;
         m_dAktDigiMassstab = clDlg.Masstab;
         m_dAktDigiHoehe = clDlg.TextHoehe;
         }
      }


   /// <summary>Einstellung von Layer, Symbol und Höhe per Kommando (Command-Line).</summary>
   internal void CmdLineDlg_DigitizePoints()
      {
      VectorDraw.Actions.StatusCode stRetCode = VectorDraw.Actions.StatusCode.KeyWord;
      bool bPktKoord = false; // Punkt eingegeben oder errechnet

      // Inits
      GEO.Point3D clGeoPoint = new ();
      VectorDraw.Geometry.gPoint pntBuf = null;
      bool bNewGeoPoint = false;      // Punkt in Doppeltes umrechen nötig?


      // Without a layer the document's active layer is used.
      if ( string.IsNullOrEmpty( m_csAktDigiLayer ) )
         {
         m_csAktDigiLayer = m_clVdDocument.ActiveLayer.Name;
         }

      string[] sesKeywords = new string[] { DGM_VD.Properties.dorvoVioRes.KeyWord_Symbol, 
                                            DGM_VD.Properties.dorvoVioRes.KeyWord_Hoehe, 
                                            DGM_VD.Properties.dorvoVioRes.KeyWord_XYein, 
                                            DGM_VD.Properties.dorvoVioRes.KeyWord_XYaus };

      // Grundsymbol muss angegeben werden, sonst kein Start
      if ( string.IsNullOrEmpty( m_csAktDigiPktSymbol ) )
         {
         // A missing symbol first gets the resource default and then opens the settings dialog;
         // cancelling that dialog keeps the default.
         m_csAktDigiPktSymbol = DGM_VD.Properties.dorvoVioRes.IDS_FIL_31102;
         Dlg_QueryPunktsymbol();
         }

      // Each pass reads a point or keyword; the loop runs while the status is Success, and every
      // branch that does not abort sets Success, so only a null input ends the command.
      do
         {
         // bPktKoord, toggled by the XYein and XYaus keywords, picks the prompt and whether each
         // point is followed by a height query.
         if ( false == bPktKoord )
            {
            // X,Y eingeben
            m_clVdDocument.Prompt( DGM_VD.Properties.dorvoVioRes.IDS_DGM_32151 );
            }
         else
            {
            // Höhe eingeben bzw. editieren
            m_clVdDocument.Prompt( DGM_VD.Properties.dorvoVioRes.IDS_DGM_32152 );
            }

         m_clVdDocument.ActionUtility.SetAcceptedStringValues( sesKeywords, string.Empty );
         // getUserPoint returns either a gPoint or the keyword string typed at the prompt; null
         // stands for an abort.
         object beinp = m_clVdDocument.ActionUtility.getUserPoint();
         m_clVdDocument.Prompt( null );

         bNewGeoPoint = false;

         if ( null == beinp )
            {
            stRetCode = VectorDraw.Actions.StatusCode.Cancel;
            }
         else
            {
            // Hier: Rc-Attribut unnötig, intern behandelt, direkt weiter
            if ( beinp is VectorDraw.Geometry.gPoint )
               {
               // In coordinate mode the height is asked after the point; the answer updates
               // m_dAktDigiHoehe for this and later points.
               if ( true == bPktKoord )
                  {
                  // Höhe des Messpunktes eingeben
                  stRetCode = CmdLineDlg_DigiGetHoehe( DGM_VD.Properties.dorvoVioRes.TXT_Digi_Punkt , 
                                                       ref m_dAktDigiHoehe );
                  // Cancelling the height query skips this point but keeps the command running:
                  // continue goes to the loop test, which sees Success.
                  if ( VectorDraw.Actions.StatusCode.Cancel == stRetCode )
                     {
                     // Abbruch bei der Höheneingabe, das gesamte Kommanod trotzdem noch weiter
                     stRetCode = VectorDraw.Actions.StatusCode.Success;
                     continue;
                     }
                  }
               pntBuf = (VectorDraw.Geometry.gPoint)beinp;
               // Only X and Y come from the pick; Z is the current digitizing height.
               clGeoPoint.Set( pntBuf.x, pntBuf.y, m_dAktDigiHoehe );
               bNewGeoPoint = true;
               stRetCode = VectorDraw.Actions.StatusCode.Success;
               }

            else
               {
               // Any non-point input is a keyword string; after handling it the status is reset to
               // Success so a cancelled height prompt does not end the command.
               string csIn = (string)beinp;

               if ( csIn.Equals( KeyWord( DGM_VD.Properties.dorvoVioRes.KeyWord_Symbol ) ))
                  {
                  // Dialog für Layer, Höhe usw. Starten
                  Dlg_QueryPunktsymbol();
                  }
               else if ( csIn.Equals( KeyWord( DGM_VD.Properties.dorvoVioRes.KeyWord_XYein ) ) )
                  {
                  // X, Y eingabe
                  bPktKoord = true;
                  }
               else if ( csIn.Equals( KeyWord( DGM_VD.Properties.dorvoVioRes.KeyWord_XYaus ) ) )
                  {
                  bPktKoord = false;
                  }
               else if ( csIn.Equals( KeyWord( DGM_VD.Properties.dorvoVioRes.KeyWord_Hoehe ) ) )
                  {
                  // neue Höhe eingeben oder bewahren
                  string csDblBuf = string.Format( 
                                          (IFormatProvider) ( System.Globalization.CultureInfo.InvariantCulture ),
                                          DGM_VD.Properties.dorvoVioRes.IDS_DGM_32153,
                                          m_dAktDigiHoehe );
                  double dBuf = 0;
                  m_clVdDocument.Prompt( csDblBuf );
                  // Only a successful numeric entry replaces m_dAktDigiHoehe.
                  stRetCode = m_clVdDocument.ActionUtility.getUserDouble( out dBuf );
                  m_clVdDocument.Prompt( null );

                  if ( VectorDraw.Actions.StatusCode.Success == stRetCode )
                     {
                     m_dAktDigiHoehe = dBuf;
                     }
                  }
               stRetCode = VectorDraw.Actions.StatusCode.Success;
               }

            if ( true == bNewGeoPoint)
               {
               // Inserts the chosen block at the point with the current scale, rotation 0, on the
               // current layer, and redraws so it shows immediately.
               VDRAW.CL_aldenorVDRAW.BlockInsert( m_clVdDocument,
                                              m_csAktDigiPktSymbol,
                                              clGeoPoint,
                                              m_dAktDigiMassstab, 0,
                                              m_csAktDigiLayer, null );
               m_clVdDocument.Redraw( true );
               }
            }
         } while ( VectorDraw.Actions.StatusCode.Success == stRetCode );
      }

   /// <summary>Eingeben von Punktkoordinaten per Kommando für Polygonzug (Command-Line).</summary>
   internal void CmdLineDlg_DigitizePolygon()
      {
      VectorDraw.Actions.StatusCode stRetCode = VectorDraw.Actions.StatusCode.KeyWord;
      bool bRunFirstEntry = true; // Durchlauf mit ersten Eintragung
      // Colour 0 is passed for every preview and final polyline; the original comment calls it
      // ByLayer.
      int iPolyColor = 0;       // ByLayer

      // Inits
      GEO.Point3D clGeoPoint = null;   // aktueller (Endpunkt für Polygonzug)
      // Collects every point entered; the on-screen entity is rebuilt from this list after each
      // change.
      GEO.PolyLine3D clPolygon = new();    // Polygonzug aufzeichnen
      string[] sesKeywords = new string[] { DGM_VD.Properties.dorvoVioRes.KeyWord_Hoehe };

      // Polygonzug am Bildschirm
      VectorDraw.Professional.vdObjects.vdHandle vdPoly = null;
      VectorDraw.Geometry.gPoint pntAkt;     // akt. Punkt

      // Punkte für Polygon eintragen
      while ( true == bRunFirstEntry )
         {
         // The first phase loops until a start point is picked, allowing only height changes
         // before it; null quits without drawing anything.
         m_clVdDocument.Prompt( DGM_VD.Properties.dorvoVioRes.IDS_DGM_32154 );
         m_clVdDocument.ActionUtility.SetAcceptedStringValues( sesKeywords, string.Empty );
         object beinp = m_clVdDocument.ActionUtility.getUserPoint();
         m_clVdDocument.Prompt( null );

         if ( null == beinp )
            {
            // Abbruch
            return;
            }

         if ( beinp is VectorDraw.Geometry.gPoint )
            {
            // X,Y,Z-Punkt
            VectorDraw.Geometry.gPoint gpinp = (VectorDraw.Geometry.gPoint)beinp;
            // The start point takes the current height.
            clGeoPoint = new( gpinp.x, gpinp.y, m_dAktDigiHoehe );
            clPolygon.Add( clGeoPoint );
            bRunFirstEntry = false;    // ende
            }
         else
            {
            // Höhe ändern
            string csIn = (string)beinp;
            if ( csIn.Equals( KeyWord( DGM_VD.Properties.dorvoVioRes.KeyWord_Hoehe ) ) )
               {
               // neue Höhe eingeben oder bewahren
               string csDblBuf = string.Format( (IFormatProvider) ( System.Globalization.CultureInfo.InvariantCulture ),
                                       DGM_VD.Properties.dorvoVioRes.IDS_DGM_32155,
                                       m_dAktDigiHoehe );
               double dBuf = 0;
               m_clVdDocument.Prompt( csDblBuf );
               stRetCode = m_clVdDocument.ActionUtility.getUserDouble( out dBuf );
               m_clVdDocument.Prompt( null );

               if ( stRetCode == VectorDraw.Actions.StatusCode.Success )
                  {
                  m_dAktDigiHoehe = dBuf;
                  }
               }
            }
         } // Erstes Polylinepunkteingeben

      // Polylinefestlegen
      sesKeywords = new string[] { DGM_VD.Properties.dorvoVioRes.KeyWord_Hoehe, 
                                   DGM_VD.Properties.dorvoVioRes.KeyWord_Schliessen, 
                                   DGM_VD.Properties.dorvoVioRes.KeyWord_Zurueck };

      // pntAkt tracks the last polygon point and is used as the reference point for the next pick.
      pntAkt = new();
      do
         {
         m_clVdDocument.Prompt( DGM_VD.Properties.dorvoVioRes.IDS_DGM_32156 );
         m_clVdDocument.ActionUtility.SetAcceptedStringValues( sesKeywords, string.Empty );
         pntAkt.SetValue( clGeoPoint.X, clGeoPoint.Y, clGeoPoint.Z );
         // getUserRefPoint takes the last point as reference; null ends the command and leaves the
         // open polyline drawn so far.
         object beinp = m_clVdDocument.ActionUtility.getUserRefPoint( pntAkt );
         m_clVdDocument.Prompt( null );

         if ( null == beinp )
            {
            // Diverse Abbruchmöglichkeiten
            return;
            }

         // Success is preset so point input and keywords keep the loop going; only the height
         // branch can set another status.
         stRetCode = VectorDraw.Actions.StatusCode.Success;

         if ( beinp is VectorDraw.Geometry.gPoint )
            {
            // Nächster Koordiintenpunkt
            VectorDraw.Geometry.gPoint gpinp = (VectorDraw.Geometry.gPoint)beinp;
            clGeoPoint = new GEO.Point3D( gpinp.x, gpinp.y, m_dAktDigiHoehe );
            clPolygon.Add( clGeoPoint );
            // The preview is deleted and recreated from the whole list, so only one entity for
            // this polygon exists at a time and vdPoly always holds it.
            if ( null != vdPoly ) VDRAW.CL_aldenorVDRAW.DeleteEntity( m_clVdDocument, vdPoly );
            vdPoly = VDRAW.CL_aldenorVDRAW.CreatePolyline3D( m_clVdDocument, clPolygon,
                                                         m_csAktDigiLayer, iPolyColor );
            m_clVdDocument.Redraw( true );
            }
         else
            {
            // Keywords behandeln
            string csIn = (string)beinp;
            if ( csIn.Equals( KeyWord( DGM_VD.Properties.dorvoVioRes.KeyWord_Hoehe ) ) )
               {
               // neue Höhe eingeben oder bewahren
               string csDblBuf = string.Format( (IFormatProvider)( System.Globalization.CultureInfo.InvariantCulture ),
                                       DGM_VD.Properties.dorvoVioRes.IDS_DGM_32155,
                                       m_dAktDigiHoehe );
               double dBuf = 0;
               m_clVdDocument.Prompt( csDblBuf );
               // A non-Success height entry ends the loop, leaving the polyline as drawn; a new
               // height applies only to points added later.
               stRetCode = m_clVdDocument.ActionUtility.getUserDouble( out dBuf );
               m_clVdDocument.Prompt( null );

               if ( VectorDraw.Actions.StatusCode.Success == stRetCode )
                  {
                  m_dAktDigiHoehe = dBuf;
                  }
               }
            else if ( csIn.Equals( KeyWord( DGM_VD.Properties.dorvoVioRes.KeyWord_Schliessen ) ) )
               {
               // Polylinezug schliessen
               if ( null != vdPoly )
                  {
                  VDRAW.CL_aldenorVDRAW.DeleteEntity( m_clVdDocument, vdPoly );
                  }
               // Closing rebuilds the entity from the same points with Closed set, then ends the
               // command.
               clPolygon.Closed = true;
               vdPoly = VDRAW.CL_aldenorVDRAW.CreatePolyline3D( m_clVdDocument, clPolygon,
                                                         m_csAktDigiLayer, iPolyColor );
               m_clVdDocument.Redraw( true );
               return;
               }
            else if ( csIn.Equals( KeyWord( DGM_VD.Properties.dorvoVioRes.KeyWord_Zurueck ) ) &&
                      1 < clPolygon.Count )
               {
               // Einen Knick zurück
               if ( null != vdPoly )
                  {
                  VDRAW.CL_aldenorVDRAW.DeleteEntity( m_clVdDocument, vdPoly );
                  }
               // Undo acts only with at least two points, so the start point cannot be removed;
               // the new last point becomes the reference for the next pick.
               clPolygon.RemoveAt( clPolygon.Count - 1 );
               clGeoPoint = clPolygon[ clPolygon.Count - 1 ];
               vdPoly = VDRAW.CL_aldenorVDRAW.CreatePolyline3D( m_clVdDocument, clPolygon,
                                                         m_csAktDigiLayer, iPolyColor );
               m_clVdDocument.Redraw( true );
               }
            }
         } while ( VectorDraw.Actions.StatusCode.Success == stRetCode );
      }


   /// <summary>Kombiniert einen Polygonzug (Profil) mit einem anderen (von der gleichen Layerklasse,
   /// die gleichen Xdaten).</summary>
   internal void CmdLineDlg_Poly3D_Combine()
      {
      // Zuordnungen
      VectorDraw.Professional.vdObjects.vdHandle clPolyg1 = null;	// VD- Objekt
      VectorDraw.Professional.vdObjects.vdHandle clPolyg2 = null;	// VD- Objekt


      // Returns without change when no first polyline is picked.
      clPolyg1 = VDRAW.CL_aldenorVDRAW.GetPolygon( m_clVdDocument, DGM_VD.Properties.dorvoVioRes.IDS_DGM_32159 );
      if ( null == clPolyg1 )
         {
         // vereinigen wollen
         return;
         }

      GEO.PolyLine3D Polyg1;
      Polyg1 = VDRAW.CL_aldenorVDRAW.GetPolyVekFromEntity( m_clVdDocument,
                                                       clPolyg1, false );
      // Both inputs must be open polylines with at least two points, since joining works on start
      // and end points.
      if ( null == Polyg1 || 
            2 > Polyg1.Count || 
            true == Polyg1.Closed )
         {
         // offenen Polygon auswählen
         m_clVdDocument.Prompt( "\r\n" + DGM_VD.Properties.dorvoVioRes.IDS_DGM_32363 );
         m_clVdDocument.Prompt( null );
         return;
         }
      // The first polyline stays highlighted while the second is chosen; on failure it is
      // unhighlighted before returning.
      VDRAW.CL_aldenorVDRAW.HighLightEntity( m_clVdDocument, clPolyg1, true );

      clPolyg2 = VDRAW.CL_aldenorVDRAW.GetPolygon( m_clVdDocument, DGM_VD.Properties.dorvoVioRes.IDS_DGM_32160 );
      if ( null == clPolyg2 )
         {
         // vereinigen wollen
         return;
         }

      GEO.PolyLine3D Polyg2;
      Polyg2 = VDRAW.CL_aldenorVDRAW.GetPolyVekFromEntity( m_clVdDocument,
                                                       clPolyg2, false );
      if ( null == Polyg2 || 
         2 > Polyg2.Count || 
         true == Polyg2.Closed )
         {
         // offenen Polygon auswählen
         VDRAW.CL_aldenorVDRAW.HighLightEntity( m_clVdDocument, clPolyg1, false );
         m_clVdDocument.Prompt( "\r\n" + DGM_VD.Properties.dorvoVioRes.IDS_DGM_32363 );
         m_clVdDocument.Prompt( null );
         return;
         }
      VDRAW.CL_aldenorVDRAW.HighLightEntity( m_clVdDocument, clPolyg2, false );

      // Die sich berührenden Enden ermitteln
      /*
         *   RechtsOben ------ RechtsUnten
         *          l          l
         *          l          l
         *   LinksOben ------ LinksUnten
         * distancen          
         *  D_RR
         *  D_RL
         *  D_LR
         *  D_LL
         *  
         * kleinste Distanz einmal sielen 
         * 
         * Polyrichtungsänderung vorbehalten
         */

      // Punkt-Berührungen 
      double dDist_RR = Polyg1[ 0 ].Distance3D( Polyg2[ 0 ] );       // distancen
      // Three of the four end-to-end 3D distances are kept in named variables and the fourth is
      // used inline; dDist_D ends as the smallest, so Z differences count too.
      double dDist_D = dDist_RR;
      double dDist_RL = Polyg1[ 0 ].Distance3D( Polyg2[ Polyg2.Count - 1 ] );
      dDist_D = Math.Min( dDist_RL, dDist_D );
      dDist_D = Math.Min( Polyg1[ Polyg1.Count - 1 ].Distance3D( Polyg2[ 0 ] ), dDist_D );
      double dDist_LL = Polyg1[ Polyg1.Count - 1 ].Distance3D( Polyg2[ Polyg2.Count - 1 ] );
      dDist_D = Math.Min( dDist_LL, dDist_D );

      // Richtungsänderung vornehmen
      if ( dDist_D == dDist_LL )
         {
         // Closest ends are both last points: reversing the second makes its last point its start,
         // e.g. A→B and C→D become A,B,D,C.
         Polyg2.Invers();
         }
      else if ( dDist_D == dDist_RR )
         {
         // Closest ends are both start points: reversing the first makes its start its end; with
         // both starts closest as well as RL, the first reversal wins, since LL, RR and RL are
         // tested in that order and LR needs no change.
         Polyg1.Invers();
         }
      else if ( dDist_D == dDist_RL )
         {
         // eine reich, die andere links rum
         Polyg1.Invers(); Polyg2.Invers();
         }

      // "Endfolgende" Punkte
      Polyg1.Append( Polyg2 );

      // neue Polyline zeichnen (ggf. Beschriftung mit einhängen)
      string csLayer = "0";
      int iPolyColor = 7;
      // Layer and colour of the result are taken from the first picked entity.
      VDRAW.CL_aldenorVDRAW.GetLayerAndColor( m_clVdDocument, clPolyg1, out csLayer, out iPolyColor );

      // The joined list is drawn as a new polyline before both picked entities are deleted, so the
      // originals are replaced by one entity.
      VDRAW.CL_aldenorVDRAW.CreatePolyline3D( m_clVdDocument, Polyg1,
                                           csLayer, iPolyColor );
      // alten Polyzug löschen
      VDRAW.CL_aldenorVDRAW.DeleteEntity( m_clVdDocument, clPolyg1 );
      VDRAW.CL_aldenorVDRAW.DeleteEntity( m_clVdDocument, clPolyg2 );
      }
   }
