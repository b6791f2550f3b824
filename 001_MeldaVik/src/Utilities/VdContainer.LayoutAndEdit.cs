/*
 * Handles picking, cropping, overlays, page layouts, printing and edit commands on the VectorDraw
 * document held in _vdDocument. Temporary overlays follow a register/deregister pair: the Register
 * method stores its definition in _defObjects and subscribes a handler to OnDrawOverAll or
 * OnActionDraw, and the handler reads that definition again on every draw until the Deregister
 * method unsubscribes it. The edit commands resolve their selection from the grip selection when
 * none is passed, with OnGripSelectionModified detached during that lookup. AppendVertex stores
 * its state in _defObjects as well, so its preview handler can draw a rubber-band line while the
 * user picks points.
 */
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MeldaVik.Model;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using vdGlobalVars = VectorDraw.Professional.vdObjects.vdGlobalVars;

namespace MeldaVik.Utilities;

public sealed partial class VdContainer  : Interfaces.IVdContainer
{
   #region OnGetUserWindowPoints

   /// <summary>
   /// Zeigt eine Meldung am Command-Textfeld an und fordert den Benutzer auf, einen rechteckigen Ausschnitt im aktuellen
   /// Layout auszuwählen
   /// </summary>
   /// <param name="prompt">Zu zeigende Meldung </param>
   /// <returns></returns>
   public gPoints GetUserWindowPoints(string prompt)
   {
      // The prompt is shown only while the library waits for the user's window and is cleared with
      // null once the call returns.
      _vdDocument.Prompt(prompt);
      var upoints = _vdDocument.ActionUtility.getUserPerigramViewCS(true, true);
      _vdDocument.Prompt(null);

      // The points are handed back exactly as the library returned them, without any check here.
      return upoints;
   }

   #endregion

   #region Crop

   /// <summary>
   /// Entfernt Objekte außerhalb eines vorgegebenen Polygons
   /// </summary>
   /// <param name="points">Punkte des Polygons</param>
   /// <returns></returns>
   public bool Crop(gPoints points)
   {
      // SetUnRegisterDocument binds the temporary selection to the document so that Select can
      // work against it.
      var cropSelection = new vdSelection("CropSelection");
      cropSelection.SetUnRegisterDocument(_vdDocument);
      // Figures on switched-off layers are skipped below, so the active layer is switched on to
      // make its own figures subject to the crop.
      _vdDocument.ActiveLayer.On = true;
         
      //select all entities inside selection frame and add them to the crop selection
      if (cropSelection.Select(RenderSelect.SelectingMode.Window, points))
      {
         // CmdSelect("ALL") fills the selection set named VDRAW_PREVIOUS_SELSET, which is then
         // walked. Each figure that is outside the window selection and on a visible layer is
         // flagged Deleted rather than removed from the entity collection.
         _vdDocument.CommandAction.CmdSelect("ALL");
         foreach (vdFigure figure in _vdDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET"))
         {
            if (cropSelection.FindItem(figure) || !figure.Layer.On) continue;
            figure.Deleted = true;
         }

         ExtendedZoom();
         return true;
      }

      // If the window selection fails, no figure is touched and false is returned.
      return false;
   }

   #endregion

   #region AnalyseDrawing

   /// <summary>
   /// Berechnet die Ausdehnung aller vorhandenen Objekte
   /// </summary>
   /// <returns>Liste der berechneten Boxes</returns>
   public List<Box> AnalyseDrawing()
   {
      // Only figures not flagged Deleted contribute a box, so figures removed by Crop are ignored.
      var boxes = new List<Box>();
      // Non-null after a scan means the current box was merged with this partner in that pass.
      Box boxToRemove = null;
      foreach (vdFigure figure in _vdDocument.ActiveLayOut.Entities)
      {
         if (!figure.Deleted) boxes.Add(figure.BoundingBox);
      }
      var newBoxes = new List<Box>();

      if (!boxes.Any()) return newBoxes;

      // Each pass takes the first box and looks for the first remaining box it touches. On a hit,
      // the merged box goes back to the front and the partner is removed, so the merged box is
      // tested again in the next pass; a box with no partner is final. Example: A(0,0–2,2),
      // B(1,1–3,3), C(10,10–11,11), with A and B reported as touching. Pass 1 merges them into
      // M(0,0–3,3), leaving [M, C]. Pass 2 finds no partner for M, and pass 3 none for C, so the
      // result is [M, C].
      while (boxes.Any())
      {
         var currentBox = boxes.First();
         boxes.Remove(currentBox);

         foreach (var otherBox in boxes)
         {
            // Intersection is tested in both argument orders and crossing once; a pair is skipped
            // only if none of the three checks reports contact.
            if (!VdTools.BoxesIntersected(currentBox, otherBox) && !VdTools.BoxesIntersected(otherBox, currentBox) && !VdTools.BoxesCrossed(currentBox, otherBox)) continue;

            currentBox = VdTools.MergeBoxes(currentBox, otherBox);
            // The break right after this insert is required, because changing the list while the
            // foreach is still enumerating it would throw InvalidOperationException.
            boxes.Insert(0, currentBox);
            boxToRemove = otherBox;
            break;
         }
         // Null means no partner was found in this pass, so currentBox is final.
         if (boxToRemove == null)
         {
            newBoxes.Add(currentBox);
         }
         else
         {
            // currentBox was already taken out at the start of the pass, so only the partner needs
            // removing. The marker is reset for the next pass.
            boxes.Remove(boxToRemove);
            boxToRemove = null;
         }
      }

      return newBoxes;
   }

   /// <summary>
   /// Registriert Überzeichnung der Bounding Boxes
   /// </summary>
   /// <param name="boxes">Liste der Boxes</param>
   public void RegisterOnBoxes(List<Box> boxes)
   {
      // The handler reads _defObjects.Boxes on every draw, so this list defines what is drawn.
      // Registering twice without deregistering adds the handler twice, and each box is then drawn
      // twice.
      _defObjects.Boxes = boxes;
      _vdDocument.OnDrawOverAll += OnBoxesDraw;
   }

   private void OnBoxesDraw(object sender, vdRender render, ref bool cancel)
   {
      foreach (var box in _defObjects.Boxes)
      {
         // Each box becomes a red, solid rectangle anchored at its Min corner. The rectangle is
         // only drawn into the render and never added to the document, so no entity persists.
         vdRect boxRect = new vdRect(_vdDocument)
         {
            InsertionPoint = box.Min,
            Width = box.Width,
            Height = box.Height,
            Rotation = 0,
            LineType = _vdDocument.LineTypes.Solid,
            LineWeight = VdConstLineWeight.sldLnWt100,
            PenColor = new vdColor(Color.Red)
         };
         boxRect.Draw(render);
      }
   }

   /// <summary>
   /// Hebt die Registrierung der Bounding Boxes auf
   /// </summary>
   public void DeregisterOnBoxes()
   {
      // Removes one subscription of the handler.
      _vdDocument.OnDrawOverAll -= OnBoxesDraw;
   }

   #endregion

   #region Crop polygon

   /// <summary>
   /// Registriert Überzeichnung eines Polygons
   /// </summary>
   /// <param name="cropDef">Definition des Polygons inkl. Farbe</param>
   public void RegisterOnPolygon(CropDef cropDef)
   {
      _defObjects.Crop = cropDef;
      _vdDocument.OnDrawOverAll += OnPolygonDraw;
   }

   private void OnPolygonDraw(object sender, vdRender render, ref bool cancel)
   {
      // The polygon is always drawn closed.
      vdPolyline polyline = new vdPolyline(_vdDocument, _defObjects.Crop.Points)
         {
         Flag = VdConstPlineFlag.PlineFlagCLOSE
      };
      // A fill is added only when HatchColor has a value; it is solid with AlphaBlending 255.
      if (_defObjects.Crop.HatchColor != null)
      {
         polyline.HatchProperties = new vdHatchProperties()
         {
            FillMode = VdConstFill.VdFillModeSolid,
            FillColor =
            {
               SystemColor = (Color)_defObjects.Crop.HatchColor,
               AlphaBlending = 255
            }
         };
      }
      polyline.Draw(render);
   }

   /// <summary>
   /// Hebt die Registrierung des Polygons auf
   /// </summary>
   public void DeregisterOnPolygon()
   {
      _vdDocument.OnDrawOverAll -= OnPolygonDraw;
   }

   #endregion

   #region MoveActiveView

   /// <summary>
   /// Zentriert das aktuelle Zeichenfenster um den angegebenen Punkt, falls sich dieser Punkt außerhalb des sichtbaren Bereichs
   /// befindet.
   /// </summary>
   /// <param name="edgePoint">Zu zentrierender Punkt</param>
   /// <returns>Gibt an, dass der angegebene Punkt sichtbar ist (evtl. nach Zentrierung) </returns>
   public bool MoveActiveViewToEdge(gPoint edgePoint)
   {
      // The point is wrapped in a box so the render's clip test can be applied to it.
      vdRender render = _vdDocument.ActiveLayOut.ActiveRender;
      Box testBox = new Box();
      testBox.AddPoint(edgePoint);
      // When the render reports this box as boundary-clipped, the view is left unchanged and false
      // is returned.
      if (render.IsBoundaryClip(testBox))
      {
         return false;
      }

      // The margin is two grip sizes in pixels converted by PixelSize. Example: PixelSize 0.5 and
      // GripSize 10 give a margin of 10.
      double checkDist = _vdDocument.ActiveActionRender.PixelSize * _vdDocument.ActiveActionRender.GlobalProperties.GripSize * 2;

      var moveVector = new Vector();
      // The point is transformed to view coordinates so that it can be compared with ClipBounds.
      var viewPoint = _vdDocument.ActiveLayOut.World2ViewMatrix.Transform(edgePoint);

      // Each side adds the distance by which the point lies inside the margin: negative at the
      // left or bottom, positive at the right or top. Example: Xmin 0, margin 10 and viewPoint.x 4
      // give moveVector.x = 4 − 10 = −6.
      if (viewPoint.x < _vdDocument.ActiveLayOut.ActiveRender.ClipBounds.Xmin + checkDist)
      {
         moveVector.x += viewPoint.x - (_vdDocument.ActiveLayOut.ActiveRender.ClipBounds.Xmin + checkDist);
      }
      if (viewPoint.x > _vdDocument.ActiveLayOut.ActiveRender.ClipBounds.Xmax - checkDist)
      {
         moveVector.x += viewPoint.x - (_vdDocument.ActiveLayOut.ActiveRender.ClipBounds.Xmax - checkDist);
      }
      if (viewPoint.y < _vdDocument.ActiveLayOut.ActiveRender.ClipBounds.Ymin + checkDist)
      {
         moveVector.y += viewPoint.y - (_vdDocument.ActiveLayOut.ActiveRender.ClipBounds.Ymin + checkDist);
      }
      if (viewPoint.y > _vdDocument.ActiveLayOut.ActiveRender.ClipBounds.Ymax - checkDist)
      {
         moveVector.y += viewPoint.y - (_vdDocument.ActiveLayOut.ActiveRender.ClipBounds.Ymax - checkDist);
      }

      // The view is redrawn and true is returned even when the point was already outside every
      // margin and moveVector is zero.
      _vdDocument.ActiveLayOut.ViewCenter += moveVector;
      Redraw(false);
      return true;
   }

   #endregion

   #region PrintArea

   /// <summary>
   /// Registriert Überzeichnung des Druckbereichs
   /// </summary>
   /// <param name="printDef">Definition des Druckbereichs</param>
   public void RegisterOnPrintArea(PrintDef printDef)
   {
      _defObjects.PrintDef = printDef;
      // OnActionDraw fires while a user action runs, so the page frame is drawn at the action's
      // current point as it moves.
      _vdDocument.OnActionDraw += OnPrintAreaDraw;
   }

   /// <summary>
   /// Hebt die Registrierung auf
   /// </summary>
   public void DeregisterOnPrintArea()
   {
      _vdDocument.OnActionDraw -= OnPrintAreaDraw;
   }

   private void OnPrintAreaDraw(object sender, object action, bool isHideMode, ref bool cancel)
   {
      var ctrl_subject = action as BaseAction;

      // The tuple's two parts are swapped for landscape and then multiplied by Scale.
      var size = Tools.GetPaperSize(_defObjects.PrintDef.PaperFormat.Value, false);
      var width = (_defObjects.PrintDef.Landscape ? size.Item2 : size.Item1) * _defObjects.PrintDef.Scale;
      var height = (_defObjects.PrintDef.Landscape ? size.Item1 : size.Item2) * _defObjects.PrintDef.Scale;

      var pageRect = new vdRect(_vdDocument, new gPoint(), width, height, 0);
      VdTools.SetDefaultTempProperties(pageRect, _lastColors["ForegroundColor"], _vdDocument);

      // A4 and A5 reserve no strip; other formats reserve 20 units on the left. Example: width
      // 420, FrameOffset 10, Scale 1, A3 gives an inner frame at x = 30 with width 420 − (20 + 20)
      // = 380.
      var titleBlockWidth = _defObjects.PrintDef.PaperFormat is EPaperFormat.A4 or EPaperFormat.A5 ? 0 : 20;
      var rect = new vdRect(_vdDocument, new gPoint(0 + (_defObjects.PrintDef.FrameOffset + titleBlockWidth) * _defObjects.PrintDef.Scale, 0 + _defObjects.PrintDef.FrameOffset * _defObjects.PrintDef.Scale), width - (2 * _defObjects.PrintDef.FrameOffset + titleBlockWidth) * _defObjects.PrintDef.Scale, height - (2 * _defObjects.PrintDef.FrameOffset) * _defObjects.PrintDef.Scale, 0);
      VdTools.SetDefaultTempProperties(rect, _lastColors["ForegroundColor"], _vdDocument);

      // The translation moves the page origin to the action's OrthoPoint in view coordinates.
      var matrix = new Matrix();
      var vp = _vdDocument.World2ViewMatrix.Transform(ctrl_subject.OrthoPoint);
      matrix.TranslateMatrix(vp);

      // The two pushes are undone by the two PopMatrix calls at the end, so those calls must stay
      // paired with them.
      ctrl_subject.Render.PushToViewMatrix();
      ctrl_subject.Render.PushMatrix(matrix);

      pageRect.Draw(ctrl_subject.Render);
      rect.Draw(ctrl_subject.Render);

      if (_defObjects.PrintDef.TitleBlock)
      {
         // The title box is 100 × 80 scaled units and sits in the lower right corner of the inner
         // frame, its left edge at the frame's left edge plus rect.Width minus 100·Scale.
         vdFigure titleBox = new vdRect(_vdDocument,
            new gPoint(0 + (_defObjects.PrintDef.FrameOffset + titleBlockWidth) * _defObjects.PrintDef.Scale + rect.Width - 100 * _defObjects.PrintDef.Scale, 0 + _defObjects.PrintDef.FrameOffset * _defObjects.PrintDef.Scale), 100 * _defObjects.PrintDef.Scale, 80 * _defObjects.PrintDef.Scale, 0);
         VdTools.SetDefaultTempProperties(titleBox, _lastColors["ForegroundColor"], _vdDocument);
         titleBox.Draw(ctrl_subject.Render);
      }

      ctrl_subject.Render.PopMatrix();
      ctrl_subject.Render.PopMatrix();
   }

   #endregion

   #region Layout

   /// <summary>
   /// Fügt ein Layout mit der angegebenen Formatdefinition hinzu
   /// </summary>
   /// <param name="name">Bezeichnung des Layouts</param>
   /// <param name="printDef">Formatdefinition</param>
   public void AddLayout(string name, PrintDef printDef)
   {
      // A layer named like the layout is created; only when AddNewLayer reports true does the last
      // layer become active.
      if (VdTools.AddNewLayer(name, _vdDocument)) _vdDocument.ActiveLayer = _vdDocument.Layers.Last;

      var layout = _vdDocument.LayOuts.Add(name);
      
      vdPrint printer = layout.Printer;
      printer.PrinterName = ".pdf";
      // With true the size is used for the printer's integer Rectangle; it is fetched again with
      // false for the frame geometry below.
      var paperSize = Tools.GetPaperSize(printDef.PaperFormat.Value, true);
      var pt1Width = printDef.Landscape ? paperSize.Item2 : paperSize.Item1;
      var pt1Height = printDef.Landscape ? paperSize.Item1 : paperSize.Item2;
      printer.paperSize = new Rectangle(0, 0, pt1Width, pt1Height);
      printer.PrintScale = new PrinterScale(1.0, 1.0);
      paperSize = Tools.GetPaperSize((EPaperFormat)printDef.PaperFormat, false);
      pt1Width = printDef.Landscape ? paperSize.Item2 : paperSize.Item1;
      pt1Height = printDef.Landscape ? paperSize.Item1 : paperSize.Item2;
      // The frame is shifted down by the page height minus 297. Example: a portrait height of 420
      // gives 123, so the frame's y is FrameOffset − 123, while a height of 297 gives no shift.
      var aligmentY = pt1Height - 297;
      var titleBlockWidth = printDef.PaperFormat is EPaperFormat.A4 or EPaperFormat.A5 ? 0 : 20;
      vdRect paperBox = new vdRect(_vdDocument, new gPoint(printDef.FrameOffset + titleBlockWidth, printDef.FrameOffset - aligmentY), pt1Width - (2 * printDef.FrameOffset + titleBlockWidth), pt1Height - (2 * printDef.FrameOffset), 0);

      layout.Entities.AddItem(paperBox);

      // The layout-changed handler is detached while the new layout is activated and then
      // re-registered with _layoutChanged. The model's RenderMode is captured before the switch so
      // the viewport can reuse it.
      DeregisterOnLayoutChanged();
      var mode = _vdDocument.RenderMode;
      _vdDocument.ActiveLayOut = layout;
      RegisterOnLayoutChanged(_layoutChanged);

      vdCurve clippingPolyline;
      // With a title block, the block is inserted at the frame's lower right corner. The clip
      // outline runs Min, UpperLeft, Max, then up the right edge to the block's top, left across
      // the block's width, and down to the bottom, so the block's footprint is cut out of the
      // viewport area.
      if (printDef.TitleBlock)
      {
         var cmd = VdTools.InsertBlock(_vdDocument, printDef.TitleBlockFilePath, paperBox.BoundingBox.LowerRight, 1.0, 0.0, _vdDocument.ActiveLayer.Name, string.Empty);
         var block = (vdInsert)_vdDocument.FindFromHandle(cmd, typeof(vdInsert));

         var polyline = new vdPolyline(_vdDocument) { Layer = _vdDocument.ActiveLayer };
         polyline.AppendVertex(new Vertex(paperBox.BoundingBox.Min));
         polyline.AppendVertex(new Vertex(paperBox.BoundingBox.UpperLeft));
         polyline.AppendVertex(new Vertex(paperBox.BoundingBox.Max));
         polyline.AppendVertex(new Vertex(new gPoint(paperBox.BoundingBox.LowerRight.x, paperBox.BoundingBox.LowerRight.y + block.BoundingBox.Height)));
         polyline.AppendVertex(new Vertex(new gPoint(paperBox.BoundingBox.LowerRight.x - block.BoundingBox.Width, paperBox.BoundingBox.LowerRight.y + block.BoundingBox.Height)));
         polyline.AppendVertex(new Vertex(new gPoint(paperBox.BoundingBox.LowerRight.x - block.BoundingBox.Width, paperBox.BoundingBox.LowerRight.y)));
         polyline.Flag = VdConstPlineFlag.PlineFlagCLOSE;
         clippingPolyline = polyline;
      }
      else
      {
         clippingPolyline = paperBox;
      }

      vdViewport viewport = new vdViewport(_vdDocument) {RenderMode = mode};
      viewport.LineType = _vdDocument.LineTypes.Invisible;
      viewport.ClipObj = clippingPolyline;
      // The insertion point is converted user → world → view, then shifted by half the usable
      // width plus the strip, and by half the height, both scaled. Example: width 420, strip 20,
      // height 297, Scale 2 give an offset of (420, 297).
      var mspace= _vdDocument.Model.User2WorldMatrix.Transform(printDef.InsertionPoint);
      var vspace= _vdDocument.Model.World2ViewMatrix.Transform(mspace);
      vspace += new gPoint((((pt1Width - titleBlockWidth) / 2.0) + titleBlockWidth) * printDef.Scale, pt1Height / 2.0 * printDef.Scale);
      viewport.ViewCenter = vspace;
      viewport.ViewSize = _vdDocument.Model.ViewSize;
      viewport.Height = (pt1Height - (2 * printDef.FrameOffset)) * printDef.Scale;
      viewport.Width = (pt1Width - 2 * printDef.FrameOffset - titleBlockWidth) * printDef.Scale;
      viewport.World2ViewMatrix= new Matrix(_vdDocument.Model.World2ViewMatrix);
      viewport.Center = new gPoint();
      layout.Entities.AddItem(viewport);
      // ViewportScale is set after the viewport has been added to the layout's entities.
      viewport.ViewportScale = printDef.Scale;

      printer.InitializePreviewFormProperties(true, false, false, false);
      // The print window is the frame grown back by FrameOffset on every side and by the strip on
      // the left, which gives the full page in layout coordinates.
      printer.PrintWindow = new Box( 
         new gPoint(paperBox.BoundingBox.Min.x - (printDef.FrameOffset + titleBlockWidth), paperBox.BoundingBox.Min.y - printDef.FrameOffset), 
         new gPoint(paperBox.BoundingBox.Max.x + printDef.FrameOffset, paperBox.BoundingBox.Max.y + printDef.FrameOffset));
      // Only the polyline outline is flagged Deleted after being assigned as ClipObj; the paperBox
      // stays among the layout's entities.
      if (clippingPolyline is vdPolyline) clippingPolyline.Deleted = true;

      ExtendedZoom();
   }

   public bool LayoutExists(string name)
   {
      // The model name is compared case-insensitively under the current culture, and layouts are
      // looked up through FindName.
      return string.Equals(_vdDocument.Model.Name, name, StringComparison.CurrentCultureIgnoreCase) || _vdDocument.LayOuts.FindName(name) != null;
   }

   #endregion

   public bool PrintActiveLayout(string filename, int resolution, bool blackAndWhite)
   {
      // Resolution and file name go to the ActionLayout printer, while the colour palette is set
      // on the ActiveLayOut printer.
      _vdDocument.ActionLayout.Printer.Resolution = resolution;
      _vdDocument.ActionLayout.Printer.PrinterName = filename;
      _vdDocument.ActiveLayOut.Printer.ColorPalette = blackAndWhite ? vdRender.ColorDisplay.ForceMonochrome : vdRender.ColorDisplay.FullColor;
      // The assignment replaces all PDF export flags with this single flag.
      _vdDocument.FileProperties.PDFExportProperties = vdFileProperties.PDFExportPropertiesFlags.DoNotCreateAllHatchLines;
      return _vdDocument.ActionLayout.Printer.PrintOut();
   }

   public PrintDefBase GetPaperInfo()
   {
      // A square paper counts as portrait because Landscape needs Width strictly greater than
      // Height.
      var paper = _vdDocument.ActiveLayOut.Printer.paperSize;
      return new PrintDefBase
      {
         Landscape = paper.Width > paper.Height,
         PaperFormat = Tools.GetPaperFormat(paper.Width, paper.Height)
      };
   }

   #region CAD-Functions

   public bool Move(vdSelection selection, gPoint from, gPoint to, Action<string> helpAction = null)
   {
      // While CmdMove runs, each action added to the document reports its type name through
      // _helpAction. The subscription and the field are cleared again afterwards.
      if (helpAction != null)
      {
         _helpAction = helpAction;
         _vdDocument.ActionAdded += VdDocumentOnActionAdded;
      }

      // The handler is detached while the grip selection is read. Removing it before adding it
      // leaves one subscription whether or not one existed before. Rotate, Scale, Copy, Explode,
      // ChangeOrder, Trim and Extend repeat this pattern.
      _vdDocument.GripSelectionModified -= OnGripSelectionModified;
      var sel = selection ?? VdTools.GetGripSelection(_vdDocument);
      _vdDocument.GripSelectionModified += OnGripSelectionModified;

      var success = _vdDocument.CommandAction.CmdMove(sel, from, to);

      if (helpAction != null)
      {
         _helpAction = null;
         _vdDocument.ActionAdded -= VdDocumentOnActionAdded;
      }

      return success;
   }

   private void VdDocumentOnActionAdded(BaseAction action)
   {
      _helpAction(action.GetType().Name);
   }

   public bool Rotate(vdSelection selection, gPoint basePoint, double? angle)
   {
      _vdDocument.GripSelectionModified -= OnGripSelectionModified;
      var sel = selection ?? VdTools.GetGripSelection(_vdDocument);
      _vdDocument.GripSelectionModified += OnGripSelectionModified;
      return _vdDocument.CommandAction.CmdRotate(sel, basePoint, angle);
   }

   public bool Scale(vdSelection selection, gPoint basePoint, double? scale)
   {
      _vdDocument.GripSelectionModified -= OnGripSelectionModified;
      var sel = selection ?? VdTools.GetGripSelection(_vdDocument);
      _vdDocument.GripSelectionModified += OnGripSelectionModified;
      return _vdDocument.CommandAction.CmdScale(sel, basePoint, scale);
   }

   public bool Copy(vdSelection selection, gPoint from, gPoint to)
   {
      _vdDocument.GripSelectionModified -= OnGripSelectionModified;
      var sel = selection ?? VdTools.GetGripSelection(_vdDocument);
      _vdDocument.GripSelectionModified += OnGripSelectionModified;
      return _vdDocument.CommandAction.CmdCopy(sel, from, to);
   }

   public bool Explode(vdSelection selection)
   {
      _vdDocument.GripSelectionModified -= OnGripSelectionModified;
      var sel = selection ?? VdTools.GetGripSelection(_vdDocument);
      _vdDocument.GripSelectionModified += OnGripSelectionModified;
      return _vdDocument.CommandAction.CmdExplode(sel);
   }

   public bool ChangeOrder(vdSelection selection, bool sendToBack)
   {
      _vdDocument.GripSelectionModified -= OnGripSelectionModified;
      var sel = selection ?? VdTools.GetGripSelection(_vdDocument);
      _vdDocument.GripSelectionModified += OnGripSelectionModified;

      // Without any selection, the library command is called with null. Otherwise each figure is
      // reordered directly and invalidated so it is redrawn, and true is returned.
      if (sel == null)
      {
         return _vdDocument.CommandAction.CmdChangeOrder(null, sendToBack);
      }

      foreach (vdFigure figure in sel)
      {
         _vdDocument.ActiveLayOut.Entities.ChangeOrder(figure, sendToBack);
         figure.Invalidate();
      }
      return true;
   }

   public bool Trim(vdSelection selection, vdFigure figure)
   {
      _vdDocument.GripSelectionModified -= OnGripSelectionModified;
      var sel = selection ?? VdTools.GetGripSelection(_vdDocument);
      _vdDocument.GripSelectionModified += OnGripSelectionModified;
      return _vdDocument.CommandAction.CmdTrim(sel, figure);
   }

   public bool Extend(vdSelection selection, vdFigure figure)
   {
      _vdDocument.GripSelectionModified -= OnGripSelectionModified;
      var sel = selection ?? VdTools.GetGripSelection(_vdDocument);
      _vdDocument.GripSelectionModified += OnGripSelectionModified;
      return _vdDocument.CommandAction.CmdExtend(sel, figure);
   }

   public bool Break(vdFigure figure, gPoint first, gPoint second)
   {
      // Break acts on a single figure and does not touch the grip selection.
      return _vdDocument.CommandAction.CmdBreak(figure, first, second);
   }

   #endregion

   #region AppendVertex

   public bool AppendVertex(vdPolyline polyline, bool? toEnd, gPoint point, string prompt1, string prompt2, string prompt3, string prompt4)
   {
      // Without a given polyline, the user must pick one restricted to vdPolyline. Only a picked
      // polyline is rejected when its Flag equals PlineFlagCLOSE.
      if (polyline == null)
      {
         if (!SelectFigure(out vdFigure targetFigure, new TypeSpecification(typeof(vdPolyline)), prompt1, prompt4)) return false;

         polyline = (vdPolyline) targetFigure;
         if (polyline.Flag == VdConstPlineFlag.PlineFlagCLOSE) return false;
      }

      // OnAppendVertex reads the polyline's style and RefPoint from this shared definition.
      _defObjects.AppendVertex = new AppendVertexDef(polyline);
      
      // When the direction is open, the user picks the start or end point; toEnd is set through
      // ref and a null point means the pick was abandoned.
      if (!toEnd.HasValue)
      {
         var refPoint = FindPolylineStartOrEndpoint(polyline, ref toEnd, prompt2);
         if (refPoint == (gPoint)null) return false;
         _defObjects.AppendVertex.RefPoint = refPoint;
      }
      
      // Without a given point, the preview handler is attached and each point the user picks is
      // appended and becomes the new RefPoint. The loop ends when GetUserPoint returns false, and
      // true is returned even if no point was added.
      if (point==(gPoint)null)
      {
         _vdDocument.OnActionDraw += OnAppendVertex;
         while (GetUserPoint(out gPoint userPoint, prompt3))
         {
            VdTools.AppendPointToPolyline(polyline, (bool)toEnd, userPoint);
            _defObjects.AppendVertex.RefPoint = userPoint;
         }
         _vdDocument.OnActionDraw -= OnAppendVertex;
      }
      else
      {
         VdTools.AppendPointToPolyline(polyline, (bool)toEnd, point);
      }

      return true;
   }

   private void OnAppendVertex(object sender, object action, bool isHideMode, ref bool cancel)
   {
      var actionSubject = action as BaseAction;
      
      // The preview runs from RefPoint to the cursor's OrthoPoint, copies the polyline's layer,
      // colour, line type and weight, and is drawn only into the action's render.
      vdFigure line = new vdLine(_vdDocument, _defObjects.AppendVertex.RefPoint, actionSubject.OrthoPoint)
      {
         Layer = _defObjects.AppendVertex.Polyline.Layer,
         PenColor = _defObjects.AppendVertex.Polyline.PenColor,
         LineType = _defObjects.AppendVertex.Polyline.LineType,
         LineWeight = _defObjects.AppendVertex.Polyline.LineWeight
      };
      
      line.Draw(actionSubject.Render);
   }

   #endregion
}
