using aldenor.DGM;
using aldenor.GEO;
using aldenor.VDRAW;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace obmeno.PaL
{
    [Serializable]
    public class CL_obmenoLine
    {
        /// <summary>
        /// Coordinates of the line. It already incorporates the z values of the
        /// measured points
        /// </summary>
        public PolyLine3D Polyline { get; set; }

        /// <summary>
        /// Information about the line from obmeno
        /// </summary>
        public CL_PaL_LineAttributes Attributes { get; set; }

        /// <summary>
        /// All points used to create "Polyline"
        /// </summary>
        public CL_obmenoPointContainer ControlPoints { get; set; }

        /// <summary>
        /// Keys of the "Dgms" in the "CL_obmenoDocument.Dgms" container used to create the
        /// planimetrie of the line from
        /// </summary>
        public List<int> KeysOfDedicatedDgms { get; set; }

        /// <summary>
        /// Handle of the hatch that a draw for CAD creates beside the outline
        /// </summary>
        private vdHandle m_VdHandleHatch;

        #region Constructors and destructors

        /// <summary>
        /// Simple constructor
        /// </summary>
        public CL_obmenoLine()
        {
            Polyline = new PolyLine3D();
            Attributes = new CL_PaL_LineAttributes();
            ControlPoints = new CL_obmenoPointContainer();
            KeysOfDedicatedDgms = new List<int>();
        }

        #endregion

        #region Methods relating to the properties

        /// <summary>
        /// Adds a new point to the control points and inserts it into the polyline
        /// </summary>
        /// <param name="clNewObmenoPoint">New point</param>
        /// <param name="nIndexPoint">Index used for inserting the point</param>
        public void AddPoint(CL_obmenoPoint clNewObmenoPoint, int nIndexPoint)
        {
            //Add the point
            ControlPoints.Add(clNewObmenoPoint);

            // Update the Polyline
            Polyline.Insert(nIndexPoint, new Point3D(clNewObmenoPoint.obmenoPoint));

            //Set time
            Attributes.LastChangedAt = DateTime.Now;

        }

        /// <summary>
        /// Reverses the line and the associated vdraw polyline
        /// </summary>
        /// <param name="clVdDocument"></param>
        public void Reverse(vdDocument clVdDocument)
        {
          //Reverse the polyline
            Polyline.Invers();

            //Update the vdraw line
            if (Attributes.VdrawHandle != null)
            {
                // FindFromHandle returns null when the handle no longer belongs to an entity of
                // this type; the stored Polyline is then still reversed.
                vdPolyline VdPolylineAssociated =
                (vdPolyline)clVdDocument.FindFromHandle(Attributes.VdrawHandle, typeof(vdPolyline));

                if (VdPolylineAssociated != null)
                {
                    // Reversing the drawn entity as well keeps its direction matching the stored
                    // Polyline.
                    VdPolylineAssociated.Reverse();
                    VdPolylineAssociated.Update();
                    VdPolylineAssociated.Invalidate();
                }
            }

            //Set time
            Attributes.LastChangedAt = DateTime.Now;
        }

        /// <summary>
        /// Sets the z values of the line and of its control points to a new value
        /// </summary>
        /// <param name="dNewZ">New z value</param>
        public void Update_Z_Value(double dNewZ)
        {
            // Only the coordinates change; the label and the drawn entity are not refreshed here.
            for (int i = 0; i < Polyline.Count; i++)
            {
                Polyline[i].Z = dNewZ;
            }

            ControlPoints.Update_Z_Value(dNewZ);

            //Set time
            Attributes.LastChangedAt = DateTime.Now;
        }

        /// <summary>
        /// Changes a point of the line and the matching control point
        /// </summary>
        /// <param name="clNewPoint">New point</param>
        /// <param name="nIndexPoint">Index of the point that is changed</param>
        public void UpdatePoint(Point3D clNewPoint, int nIndexPoint)
        {
            // The control point is looked up by the old coordinates, so it must be updated before
            // the polyline point is overwritten with the new one.
            ControlPoints.Update(Polyline[nIndexPoint], clNewPoint);
            // Set copies the coordinates into the existing point instead of replacing the
            // instance.
            Polyline[nIndexPoint].Set(clNewPoint);

            //Set time
            Attributes.LastChangedAt = DateTime.Now;
        }

        /// <summary>
        /// Removes the point at the given index
        /// </summary>
        /// <param name="nIndexPoint">Index of the point that should be deleted</param>
        public void RemovePoint(int nIndexPoint, vdDocument clVdDocument)
        {
            //Test if index is in the range of the list
            if (nIndexPoint < 0 || nIndexPoint >= Polyline.Count)
            { return; }

            //Remove the point from the control points
            ControlPoints.Remove(Polyline[nIndexPoint], clVdDocument);

            //Remove the point from the polyline
            Polyline.RemoveAt(nIndexPoint);

            //Set time
            Attributes.LastChangedAt = DateTime.Now;

            // Called after the removal so the label shows the length of the shortened line.
            UpdateLineDescription(clVdDocument);
        }

        /// <summary>
        /// Opens or closes the line
        /// </summary>
        public void LineClose(vdDocument clVdDocument, bool Close)
        {
            //Test if there is a graphic handle
            if (Attributes.VdrawHandle == null)
            { return; }
            //Catch the vdraw entity
            vdPolyline VdPolyline =
            (vdPolyline)clVdDocument.FindFromHandle(Attributes.VdrawHandle, typeof(vdPolyline));

            if (VdPolyline != null)
            {
                //If the line is area surface it is always closed
                if (Attributes.IsArea == true)
                { return; }

                //Set the mode if the line is closed
                if (Close == true)
                {
                    // The vdraw flag, Polyline.Closed and Attributes.Closed are set together so
                    // drawing, length and later redraws agree.
                    VdPolyline.Flag = VdConstPlineFlag.PL_CLOSED;
                }
                else
                {
                    VdPolyline.Flag = VdConstPlineFlag.PL_OPEN;
                }

                //Update the closed flag of the polyline
                Polyline.Closed = Close;

                //Update the attributes
                Attributes.Closed = Close;

                //Set the description
                SetAttributesDescriptionLengthOrSurface(VdPolyline, clVdDocument);

                VdPolyline.Update();
                VdPolyline.Invalidate();
            }
        }

        /// <summary>
        /// Outline of the area will be closed and hatched
        /// </summary>
        public void ChangeToArea(vdDocument clVdDocument)
        {
            //Test if there is a graphic handle
            if (Attributes.VdrawHandle == null)
            { return; }

            //Catch the vdraw entity
            vdPolyline VdPolyline =
            (vdPolyline)clVdDocument.FindFromHandle(Attributes.VdrawHandle, typeof(vdPolyline));

            if (VdPolyline != null)
            {
                // An area is always closed; the label is computed after IsArea is set so it
                // includes the surface.
                VdPolyline.Flag = VdConstPlineFlag.PL_CLOSED;
                Polyline.Closed = true;
                Attributes.Closed = true;
                Attributes.IsArea = true;

                //Set the description
                SetAttributesDescriptionLengthOrSurface(VdPolyline, clVdDocument);

                VdPolyline.HatchProperties = new vdHatchProperties();
                VdPolyline.HatchProperties.FillMode = VdConstFill.VdFillModeHatch;
                // The fill takes the pen color with the default transparency, so the hatch matches
                // the outline.
                vdColor FillColor = (vdColor)VdPolyline.PenColor.Clone();
                FillColor.AlphaBlending = CL_PaL_LineAttributes.DefaultAlphaBlendingOfArea;
                VdPolyline.HatchProperties.FillColor = FillColor;

                VdPolyline.Update();
                VdPolyline.Invalidate();
            }
        }

        /// <summary>
        /// The line is no longer an area and its hatch is removed
        /// </summary>
        public void TurnOffArea(vdDocument clVdDocument)
        {
            //Test if there is a graphic handle
            if (Attributes.VdrawHandle == null)
            { return; }

            //Catch the vdraw entity
            vdPolyline VdPolyline =
            (vdPolyline)clVdDocument.FindFromHandle(Attributes.VdrawHandle, typeof(vdPolyline));

            if (VdPolyline != null)
            {
                // IsArea is cleared before the label is rebuilt so only the length is written; the
                // closed state is kept.
                Attributes.IsArea = false;

                //Set the description
                SetAttributesDescriptionLengthOrSurface(VdPolyline, clVdDocument);

                // With no hatch properties the polyline is drawn as outline only.
                VdPolyline.HatchProperties = null;

                VdPolyline.Update();
                VdPolyline.Invalidate();
            }
        }

        /// <summary>
        /// Changes the alpha value of the color of the surface hatch
        /// </summary>
        /// <param name="byteNewAlphaBlending">New alpha Value</param>
        public void ChangeAphaBlendingOfArea(vdDocument clVdDocument, byte byteNewAlphaBlending)
        {
            //Test if there is a graphic handle
            if (Attributes.VdrawHandle == null)
            { return; }

            //Only change the alpha bending if the Polyline is an area-line
            if (Attributes.IsArea == false)
            { return; }

            //Catch the vdraw entity
            vdPolyline VdPolyline =
            (vdPolyline)clVdDocument.FindFromHandle(Attributes.VdrawHandle, typeof(vdPolyline));

            if (VdPolyline != null)
            {
                // An existing hatch keeps its color and only gets a new alpha; if none exists one
                // is made from the pen color.
                if (VdPolyline.HatchProperties != null)
                {
                    if (VdPolyline.HatchProperties.FillMode != VdConstFill.VdFillModeHatch)
                    {
                        VdPolyline.HatchProperties.FillMode = VdConstFill.VdFillModeHatch;
                    }

                    VdPolyline.HatchProperties.FillColor.AlphaBlending = byteNewAlphaBlending;
                }
                else
                {
                    VdPolyline.HatchProperties = new vdHatchProperties();
                    VdPolyline.HatchProperties.FillMode = VdConstFill.VdFillModeHatch;
                    vdColor FillColor = (vdColor)VdPolyline.PenColor.Clone();
                    FillColor.AlphaBlending = byteNewAlphaBlending;
                    VdPolyline.HatchProperties.FillColor = FillColor;
                }

                VdPolyline.Update();
                VdPolyline.Invalidate();
            }
        }

        /// <summary>
        /// Resets the alpha value of the color of the surface hatch to the default value
        /// </summary>
        public void ResetAphaBlendingOfArea(vdDocument clVdDocument)
        {
            //Test if there is a graphic handle
            if (Attributes.VdrawHandle == null)
            { return; }

            //Only change the alpha bending if the Polyline is an area-line
            if (Attributes.IsArea == false)
            { return; }

            //Catch the vdraw entity
            vdPolyline VdPolyline =
            (vdPolyline)clVdDocument.FindFromHandle(Attributes.VdrawHandle, typeof(vdPolyline));

            if (VdPolyline != null)
            {
                // Same handling as ChangeAphaBlendingOfArea, but with the default alpha.
                if (VdPolyline.HatchProperties != null)
                {
                    if (VdPolyline.HatchProperties.FillMode != VdConstFill.VdFillModeHatch)
                    {
                        VdPolyline.HatchProperties.FillMode = VdConstFill.VdFillModeHatch;
                    }

                    VdPolyline.HatchProperties.FillColor.AlphaBlending = CL_PaL_LineAttributes.DefaultAlphaBlendingOfArea;
                }
                else
                {
                    VdPolyline.HatchProperties = new vdHatchProperties();
                    VdPolyline.HatchProperties.FillMode = VdConstFill.VdFillModeHatch;
                    vdColor FillColor = (vdColor)VdPolyline.PenColor.Clone();
                    FillColor.AlphaBlending = CL_PaL_LineAttributes.DefaultAlphaBlendingOfArea;
                    VdPolyline.HatchProperties.FillColor = FillColor;
                }

                VdPolyline.Update();
                VdPolyline.Invalidate();
            }
        }

        /// <summary>
        /// Calculates the 3D area of a 2Dpolygon
        /// </summary>
        /// <returns>Area in m²</returns>
        public double Area3D(CL_melbeVik_App clDgmApp)
        {
            // Returned unchanged for lines that are not areas.
            double dAreaSupport = 0;

            //Only calculate the polygon if the line is an area surface
            if (Attributes.IsArea == false)
            { return dAreaSupport; }

            CL_melbeVik clTinData = new CL_melbeVik(clDgmApp);
            List<aldenorPointAttr> PointsList = new List<aldenorPointAttr>();
            List<string> LinkList = new List<string>();
            string csPointNr = string.Empty;
            PolyLine3D clPolyline = Polyline;

            //Check if the direction of the polyline is calculated anti clockwise
            if (Polyline.Area > 0)
            {
                //If anti clockwise a reversed copy is used to run clockwise, so the line keeps
                //the point order of its drawn polyline
                clPolyline = new PolyLine3D(Polyline);
                clPolyline.Invers();

            }

            for (int i = 0; i < clPolyline.Count; i++)
            {
                aldenorPointAttr csNewPointAttr = new aldenorPointAttr(clPolyline[i]);
                // Point numbers are "#1".."#n" in polyline order; the link list uses the same
                // strings to chain the points into the outline.
                csPointNr = $"#{i + 1}";
                csNewPointAttr.m_csPunktnr = csPointNr;
                PointsList.Add(csNewPointAttr);
                LinkList.Add(csPointNr);
            }

            //Close the polyline by adding the Point1 to the polyLinktable
            LinkList.Add("#1");

            //Do a triangulation based on the polyline and calculate the surface

            try
            {
                // If the triangulation fails or throws, the result stays 0, so an area of 0 also
                // stands for "could not compute".
                if (clTinData.DoTriangulationVektor(PointsList, null, LinkList, null,
                    false) == true)
                {
                    double dArea2D = 0.0;
                    // Only the second value, the surface measured on the triangles, is returned;
                    // the 2D plan area is discarded.
                    clTinData.Flaechen(out dArea2D, out dAreaSupport);
                }
            }
            catch
            {
                dAreaSupport = 0;
            }

            return dAreaSupport;
        }

        /// <summary>
        /// Sets the attribute "Description" of "Attributes" with new data that contains the
        /// length of the polyline
        /// </summary>
        public void SetAttributesDescriptionLengthOrSurface(vdPolyline VdPolyline, vdDocument clVdDocument)
        {
            //First of all delete the stuff that was written at the end by earlier processings
            if (!string.IsNullOrEmpty(Attributes.Description))
            {
                //Remove the area and the length written at the end of the description
                if (Regex.IsMatch(Attributes.Description, @" \d+[.,]\d\dm²$"))
                {
                    // Cuts at the last space only when the last word is an area as written below
                    // ("8.00m²"), and the second cut only when it is then a length ("12.50m"), so
                    // an area label and a plain line label both go whole and the user's own text
                    // stays. Example: "Old fence 12.50m 8.00m²" and "Old fence 12.50m" become
                    // "Old fence", and "Old fence" stays "Old fence".
                    Attributes.Description = Attributes.Description.Substring(0, Attributes.Description.LastIndexOf(" "));
                }

                if (Regex.IsMatch(Attributes.Description, @" \d+[.,]\d\dm$"))
                {
                    Attributes.Description = Attributes.Description.Substring(0, Attributes.Description.LastIndexOf(" "));
                }
            }

            //Check whether additional informatio is written at the end of the descriptiont
            if (Attributes.IsArea == true)
            {
                double dArea = Area3D(new CL_melbeVik_App());

                // Length3D and the area are written with two decimals in the current culture, so
                // the separator follows the machine settings; the label then reads "<text> 12.50m
                // 8.00m²".
                Attributes.Description = Attributes.Description + " " +
                Polyline.Length3D().ToString("F2") + "m" + " " +
                dArea.ToString("F2") + "m²";
            }
            else
            {
                Attributes.Description = Attributes.Description + " " +
                Polyline.Length3D().ToString("F2") + "m";
            }
        }

        /// <summary>
        /// Updates the vdraw line (Polyline) attribute "Description" of the
        /// vdraw line (vdPolyline)
        /// </summary>
        public void UpdateLineDescription(vdDocument clVdDocument)
        {
            // Unlike the other methods there is no null check on VdrawHandle here; the entity
            // found is not used, only the description text is rebuilt.
            vdPolyline VdPolyline =
            (vdPolyline)clVdDocument.FindFromHandle(Attributes.VdrawHandle, typeof(vdPolyline));

            //First of all delete the stuff that was written at the end by earlier processings
            if (!string.IsNullOrEmpty(Attributes.Description))
            {
                //Remove the area and the length written at the end of the description, as in
                //SetAttributesDescriptionLengthOrSurface
                if (Regex.IsMatch(Attributes.Description, @" \d+[.,]\d\dm²$"))
                {
                    Attributes.Description = Attributes.Description.Substring(0, Attributes.Description.LastIndexOf(" "));
                }

                if (Regex.IsMatch(Attributes.Description, @" \d+[.,]\d\dm$"))
                {
                    Attributes.Description = Attributes.Description.Substring(0, Attributes.Description.LastIndexOf(" "));
                }
            }

            //Check whether additional informatio is written at the end of the descriptiont
            if (Attributes.IsArea == true)
            {
                double dArea = Area3D(new CL_melbeVik_App());

                Attributes.Description = Attributes.Description + " " +
                Polyline.Length3D().ToString("F2") + "m" + " " +
                dArea.ToString("F2") + "m²";
            }
            else
            {
                Attributes.Description = Attributes.Description + " " +
                Polyline.Length3D().ToString("F2") + "m";
            }
        }

        #endregion

        #region Methods relating to the drawings

        /// <summary>
        /// Draws a measured point of the polyline
        /// </summary>
        /// <param name="VdDocument"></param>
        /// <param name="csApplicationName"></param>
        /// <param name="csTheme"></param>
        public void DrawMeasuredPoint(vdDocument VdDocument, CL_obmenoPoint clPointEntry,
            string csApplicationName, string csTheme)
        {
            //Delete the old stuff
            if (clPointEntry.Attributes.m_VdHandle != null)
            {
                // The old sphere is deleted first so each redraw leaves only one entity per
                // measured point.
                CL_aldenorVDRAW.DeleteEntitiy(VdDocument, clPointEntry.Attributes.m_VdHandle);
            }

            //Create XData
            CL_aldenorXData aldenorXData = clPointEntry.Get_XData(csApplicationName, csTheme,
                eOBMENO_XDataID.PointOfLineMeasured);

            //Create the sphere and save the handle for later
            clPointEntry.Attributes.m_VdHandle = CL_aldenorVDRAW.CreateSphere(
                VdDocument, clPointEntry.obmenoPoint, 0.1, Attributes.Layername,
                Attributes.aldenorColor.SysColor, aldenorXData);
        }

        /// <summary>
        /// Draws all measured points on the polyline
        /// </summary>
        /// <param name="VdDocument"></param>
        /// <param name="csApplicationName"></param>
        /// <param name="csTheme"></param>
        public void DrawAllMeasuredPoints(vdDocument VdDocument, string csApplicationName,
            string csTheme)
        {
            foreach (int nKey in ControlPoints.PointEntries.Keys)
            {
                //Get a point
                CL_obmenoPoint clPointEntry = ControlPoints.GetValue(nKey);

                if (clPointEntry != null)
                {
                    DrawMeasuredPoint(VdDocument, clPointEntry, csApplicationName, csTheme);
                }
            }
        }

        /// <summary>
        /// Removes all measured points form the drawing
        /// </summary>
        public void DropAllMeasuredPoints(vdDocument VdDocument)
        {
            //Delete all created input points

            foreach (int nKey in ControlPoints.PointEntries.Keys)
            {
                //Get a point
                CL_obmenoPoint clPointEntry = ControlPoints.GetValue(nKey);

                if (clPointEntry != null)
                {
                    //Delete the entity and null the handle
                    if (clPointEntry.Attributes.m_VdHandle != null)
                    {
                        //Delete the vdraw data
                        vdFigure VdFigureAssociated =
                        (vdFigure)VdDocument.FindFromHandle(clPointEntry.
                        Attributes.m_VdHandle, typeof(vdFigure));

                        //Delete allocated actions
                        if (VdFigureAssociated != null)
                        {
                            // Entities are flagged as deleted, not removed; the handle is cleared
                            // so the next draw does not try to delete them again.
                            VdFigureAssociated.Deleted = true;
                            clPointEntry.Attributes.m_VdHandle = null;
                            VdFigureAssociated.Update();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the alpha channeled area
        /// </summary>
        /// <param name="VdDocument"></param>
        public void DrawAreas(vdDocument VdDocument)
        {
            //Catch the vdraw entity
            vdPolyline VdPolylineAssociated =
            (vdPolyline)VdDocument.FindFromHandle(Attributes.VdrawHandle, typeof(vdPolyline));

            //Create the fill effect if the plot is an area
            if (VdPolylineAssociated != null)
            {
                // Replaces any existing hatch, so a custom alpha is lost; there is no IsArea check
                // here.
                VdPolylineAssociated.HatchProperties = new vdHatchProperties();
                VdPolylineAssociated.HatchProperties.FillMode = VdConstFill.VdFillModeHatch;
                vdColor FillColor = (vdColor)VdPolylineAssociated.PenColor.Clone();
                FillColor.AlphaBlending = CL_PaL_LineAttributes.DefaultAlphaBlendingOfArea;
                VdPolylineAssociated.HatchProperties.FillColor = FillColor;
            }
        }

        /// <summary>
        /// Removes the alpha channeled area
        /// </summary>
        /// <param name="VdDocument"></param>
        public void DropAreas(vdDocument VdDocument)
        {
            //Test if there is a hanlde
            if (Attributes.VdrawHandle == null)
            { return; }

            vdPolyline VdPolylineAssociated =
            (vdPolyline)VdDocument.FindFromHandle(Attributes.VdrawHandle, typeof(vdPolyline));

            //Remove the fill effect
            if (VdPolylineAssociated != null)
            {
                // The fill mode is set to none but the hatch object is kept, so a later alpha
                // change switches it back to a hatch.
                VdPolylineAssociated.HatchProperties = new vdHatchProperties();
                VdPolylineAssociated.HatchProperties.FillMode = VdConstFill.VdFillModeNone;
                vdColor FillColor = (vdColor)VdPolylineAssociated.PenColor.Clone();
                FillColor.AlphaBlending = CL_PaL_LineAttributes.DefaultAlphaBlendingOfArea;
                VdPolylineAssociated.HatchProperties.FillColor = FillColor;
            }
        }

        /// <summary>
        /// Creates a new xdata Instance with Attribute data and returns it
        /// </summary>
        /// <param name="csApplicationName">Application name of the xdata</param>
        /// <param name="csTheme">Theme of the xdata</param>
        /// <param name="eXDataID">XdataID of the xdata</param>
        /// <returns></returns>
        internal CL_aldenorXData Get_XData(string csApplicationName, string csTheme, eOBMENO_XDataID eXDataID)
        {
            //Create new xdata instance with the theme and the attributes of the line
            CL_aldenorXData aldenorXData = new CL_aldenorXData(csApplicationName, csTheme, (int)eXDataID);

            aldenorXData.Add(Attributes.Code);
            aldenorXData.Add(Attributes.Description);
            // The creation time is always written in the fixed "dd.MM.yyyy HH:mm:ss" format.
            aldenorXData.Add(Attributes.CreatedAt.ToString("dd.MM.yyyy HH:mm:ss"));

            return aldenorXData;
        }

        /// <summary>
        /// Draws the line in VdDocument
        /// </summary>
        /// <param name="VdDocument">VdDocument that will be updated</param>
        /// <param name="csApplicationName">Name of the application in xdata</param>
        /// <param name="csTheme">Theme of the xdata</param>
        /// <param name="eXDataID">eXDataID of the Plot</param>
        /// <param name="bCAD">
        /// Tells the function that the user wants the data for drawing in CAD not in VDFMX
        /// (e.g. when creating a DWG file)
        /// </param>
        internal void Draw(vdDocument VdDocument, string csApplicationName, string csTheme, eOBMENO_XDataID eXDataID, bool bCAD)
        {
            vdHandle VdHandleOfDrawnObject = null;

            //Create XData
            CL_aldenorXData aldenorXData = Get_XData(csApplicationName, csTheme, eXDataID);

            //Delete the old stuff
            if (Attributes.m_VdHandle != null)
            {
                // The previous entity is removed before a new one is created so repeated draws
                // never stack copies.
                CL_aldenorVDRAW.DeleteEntitiy(VdDocument, Attributes.m_VdHandle);
            }
            if (m_VdHandleHatch != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(VdDocument, m_VdHandleHatch);
                m_VdHandleHatch = null;
            }

            //Create the vdraw data
            Polyline.Closed = Attributes.Closed;

            //If the plot has a symbol associated create the graphic with a hatch
            if (string.IsNullOrEmpty(Attributes.Symbol))
            {
                //Create either the outline
                if (Attributes.IsArea == false)
                {
                    //Create a Polyline in vdraw
                    VdHandleOfDrawnObject = CL_aldenorVDRAW.CreatePolyline3D(VdDocument, Polyline, Attributes.Width,
                        Attributes.Layername, Attributes.aldenorColor.SysColor, aldenorXData);
                }
                else
                {
                    // Setting the alpha changes the stored line color permanently, not only for
                    // this draw.
                    Attributes.aldenorColor.Alpha = 155;

                    //Create a Polyline in vdraw
                    VdHandleOfDrawnObject = CL_aldenorVDRAW.CreatePolyline3D(VdDocument, Polyline, VdConstFill.VdFillModeHatch, Attributes.Width,
                       Attributes.Layername, Attributes.aldenorColor.SysColor, aldenorXData);
                }
            }
            else
            {
                if (Attributes.IsArea == false)
                {
                    //Create a Polyline in vdraw
                    VdHandleOfDrawnObject = CL_aldenorVDRAW.CreatePolyline3D(VdDocument, Polyline, Attributes.Width,
                       Attributes.Layername, Attributes.aldenorColor.SysColor, Attributes.Symbol, 1, aldenorXData);
                }
                else
                {
                    //Create a Hatch in vdraw
                    if (bCAD)
                    {
                        Attributes.aldenorColor.Alpha = 155;

                        // In CAD output the hatch and its outline are two separate entities; the
                        // hatch's handle is kept apart, so the next Draw deletes both.
                        m_VdHandleHatch = CL_aldenorVDRAW.CreateHatch(VdDocument, Polyline, VdConstFill.VdFillModeHatch,
                            Attributes.Width, Attributes.Layername, Attributes.aldenorColor.SysColor, Attributes.Symbol, 1,
                            aldenorXData);

                        //Create a Polyline in vdraw
                        VdHandleOfDrawnObject = CL_aldenorVDRAW.CreatePolyline3D(VdDocument, Polyline, Attributes.Width,
                            Attributes.Layername, Attributes.aldenorColor.SysColor, Attributes.Symbol, 1, aldenorXData);
                    }
                    else
                    {
                        Attributes.aldenorColor.Alpha = 155;

                        // For the screen a single hatched polyline carries both fill and symbol.
                        VdHandleOfDrawnObject = CL_aldenorVDRAW.CreatePolyline3D(VdDocument, Polyline, VdConstFill.VdFillModeHatch,
                            Attributes.Width, Attributes.Layername, Attributes.aldenorColor.SysColor, Attributes.Symbol, 1,
                            aldenorXData);
                    }
                }
            }

            //Save the handle for later
            Attributes.m_VdHandle = VdHandleOfDrawnObject;

            //Draw all measured points
            DrawAllMeasuredPoints(VdDocument, csApplicationName, csTheme);
        }

        /// <summary>
        /// Draws the line in VdDocument
        /// </summary>
        /// <param name="VdDocument">VdDocument that will be updated</param>
        /// <param name="csApplicationName">Name of the application in xdata</param>
        /// <param name="csTheme">Theme of the xdata</param>
        public void Draw(vdDocument VdDocument, string csApplicationName, string csTheme)
        {
            // Draws for screen use, not for CAD output.
            Draw(VdDocument, csApplicationName, csTheme, false);
        }

        /// <summary>
        /// Draws the line in VdDocument
        /// </summary>
        /// <param name="VdDocument">VdDocument that will be updated</param>
        /// <param name="csApplicationName">Name of the application in xdata</param>
        /// <param name="csTheme">Theme of the xdata</param>
        /// <param name="bCAD">Tells the function that the data is drawn for CAD</param>
        public void Draw(vdDocument VdDocument, string csApplicationName, string csTheme, bool bCAD)
        {
            Draw(VdDocument, csApplicationName, csTheme, eOBMENO_XDataID.Line, bCAD);
        }

        #endregion
    }
}
