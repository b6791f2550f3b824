/*
 * Runs a georeferencing dialog over a drawing that the user opens. Loaded must run first because
 * it creates the container that every other command uses. ContentRendered then asks for a file and
 * adds a reference point at the view centre. AddPoint, EditPoint and DeletePoint keep that first
 * point at index 0 and the picked points after it. Ok turns the document into a block labelled
 * with the chosen scale, and Closed reports that block only if Ok ran.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.Utilities;
using MeldaVik.ViewModel.Messages;
using DalteDex;
using DalteDex.Utilities;
using OBMENO_Files.Utilities;
using OBMENO_LanguageManager;
using OBMENO_Utilities;
using OBMENO_Utilities.Model;
using OBMENO_Utilities.ViewModel.Messages;
using System.Collections.ObjectModel;
using System.IO;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.ViewModel
{
    public partial class GeoReferencingVM : ObservableObject
    {
        /// <summary>
        /// Created in Loaded from the framed control's active document; commands and the osnap
        /// handler use it, so they expect Loaded to have run.
        /// </summary>
        private IVdContainer _vdContainer;
        /// <summary>
        /// Height for reference-point labels, reset once a drawing loads to a fiftieth of its
        /// largest dimension.
        /// </summary>
        private double _textHeight = 2.5;
        /// <summary>
        /// Set only by Ok; it tells Closed whether to send the finished block or report a cancelled
        /// action.
        /// </summary>
        private bool _confirmed = false;

        [ObservableProperty]
        ObservableCollection<RefPoint> _referencePoints = [];

        /// <summary>
        /// Changing the selection re-evaluates both delete and Ok availability, since each depends
        /// on the list.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DeletePointCommand))]
        [NotifyCanExecuteChangedFor(nameof(OkCommand))]
        private RefPoint _selectedRefPoint;

        /// <summary>
        /// Cleared while a point is being picked so the view can disable other actions during the
        /// prompt.
        /// </summary>
        [ObservableProperty]
        private bool _isActionEnabled = true;

        [ObservableProperty]
        private bool _osnapMode = true;

        [ObservableProperty]
        private string _actualScale;

        [ObservableProperty]
        private string _advice;

        public GeoReferencingVM()
        {
            FramedControl = new();
            ObmenoLanguage = App.Current.LanguageManager;
            Scales = InitScales();
            // Assigns the backing field directly, so no change notification is raised; it starts
            // at "1:1".
            _actualScale = Scales.First();
            _advice = ObmenoLanguage.GetText(498);
        }

        public ObmenoLanguageManager ObmenoLanguage { get; }
        public vdControls.vdFramedControl FramedControl { get; }
        public ObservableCollection<string> Scales { get; }
        public event EventHandler CloseRequested;

        [RelayCommand]
        private void Loaded()
        {
            // The container wraps the document owned by FramedControl, so the control must exist
            // and hold a document when this runs.
            _vdContainer = new VdContainer(FramedControl.BaseControl.ActiveDocument);
            SetVdVisualProperties();
            _vdContainer.ApplyOperationalSettings();
            // The same four snap modes are added or removed together by OnOsnapModeChanged.
            _vdContainer.AddOsnapMode("END");
            _vdContainer.AddOsnapMode("MID");
            _vdContainer.AddOsnapMode("CEN");
            _vdContainer.AddOsnapMode("INTERS");
            _vdContainer.OsnapTracking = App.Current.Settings.OsnapTracking;
            _vdContainer.SelectionPreview = false;
        }

        [RelayCommand]
        private async Task ContentRendered()
        {
            string param = App.Current.MachineSettings.DwgFormat
                ? Filters.OpenFileDWG
                : Filters.OpenFile;

            // An empty path is treated below as a cancelled dialog.
            string filePath = Explorer.OpenFileDialog(ObmenoLanguage.GetText(70) + "...", param, 1);

            if (filePath == string.Empty)
            {
                CloseRequested.Invoke(this, EventArgs.Empty);
            }
            else
            {
                ObmenoWindowManager.StartNewProgressWindow(App.Current.Settings.Theme, ObmenoLanguage.GetText(14) + " " +
                    ObmenoLanguage.GetText(70).ToLower(), 500);

                // On failure the user is told and the dialog closes; on success the drawing stays
                // open for picking points.
                if (!_vdContainer.OpenDocument(filePath))
                {
                    await Task.Delay(100);
                    // The message carries true on this failure path and false on the success path
                    // below.
                    WeakReferenceMessenger.Default.Send(new CloseRequestedMessage(true));
                    string _message = ObmenoLanguage.GetText(179) + " " + Path.GetFileName(filePath);
                    ObmenoWindowManager.ShowObmenoMessageBox(_message, ObmenoLanguage.GetText(70) + "...", EObmenoMessageBoxButton.OK,
                        EObmenoMessageBoxImage.Information);
                    await Logger.WriteToLogFileAsync(_message);
                    CloseRequested.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    WeakReferenceMessenger.Default.Send(new CloseRequestedMessage(false));
                    _vdContainer.AddReferenceSymbol(InitStyle.RefPointsLayer);
                    // The first point is taken from the view centre, not picked, and
                    // CanDeletePoint keeps it from being removed.
                    ReferencePoints.Add(new(ObmenoLanguage.GetText(477), _vdContainer.ViewCenter.x, _vdContainer.ViewCenter.y, 0.0));
                    SelectedRefPoint = ReferencePoints[0];
                    // For example, a largest dimension of 1000 gives a label height of 20.
                    _textHeight = _vdContainer.GetMaxDimension() / 50.0;
                }
            }
        }

        [RelayCommand]
        private void Closed()
        {
            if (_confirmed)
                WeakReferenceMessenger.Default.Send(new BlockChangedMessage((vdBlock)_vdContainer.Document.Blocks.Last));
            else
                WeakReferenceMessenger.Default.Send(new ActionCompletedMessage(false));
        }

        [RelayCommand]
        private void TopView() => _vdContainer.View3D("VTOP");

        [RelayCommand]
        private void ExtendedZoom() => _vdContainer.ExtendedZoom();

        [RelayCommand]
        private void AddPoint()
        {
            // Picking is modal, so other actions stay disabled until GetUserPoint returns, whether
            // a point was picked or not.
            IsActionEnabled = false;
            int id = GenerateID();
            RefPoint point = new RefPoint("R" + id);
            // If the user cancels, nothing is inserted and the generated id is discarded.
            if (_vdContainer.GetUserPoint(out point.InsertionPoint, ObmenoLanguage.GetText(2109)))
            {
                point.Handle = _vdContainer.InsertReferencePoint(point.Name, point.InsertionPoint,
                    InitStyle.RefPointsLayer, _textHeight);
                // The id is also the list index, so points stay ordered by number after the fixed
                // first point.
                ReferencePoints.Insert(id, point);
                SelectedRefPoint = ReferencePoints[id];
            }
            IsActionEnabled = true;
        }

        [RelayCommand]
        private void EditPoint()
        {
            IsActionEnabled = false;
            // The picked coordinates are written straight into the selected point's
            // InsertionPoint.
            if (_vdContainer.GetUserPoint(out SelectedRefPoint.InsertionPoint, ObmenoLanguage.GetText(2110)))
            {
                // A point with a drawn figure is redrawn by deleting the old figure and inserting
                // a new one; a point without a handle only has its coordinates refreshed.
                if (SelectedRefPoint.Handle != null)
                {
                    _vdContainer.DeleteFigure(SelectedRefPoint.Handle);
                    SelectedRefPoint.Handle = _vdContainer.InsertReferencePoint(SelectedRefPoint.Name,
                        SelectedRefPoint.InsertionPoint, InitStyle.RefPointsLayer, _textHeight);
                }
                else
                    SelectedRefPoint.UpdateCoordinatesFromInsertionPoint();
                // The index is read first so the selection can be moved onto the rebuilt
                // collection.
                int index = ReferencePoints.IndexOf(SelectedRefPoint);
                // Replacing the collection raises a change notification for ReferencePoints, so
                // bindings re-read every item, including the edited coordinates.
                ReferencePoints = new(ReferencePoints);
                SelectedRefPoint = ReferencePoints[index];
            }
            IsActionEnabled = true;
        }

        /// <summary>
        /// Index 0 is the view-centre point, which must stay because Ok uses it as the block base
        /// point.
        /// </summary>
        private bool CanDeletePoint() => ReferencePoints.IndexOf(SelectedRefPoint) != 0;
        [RelayCommand(CanExecute = nameof(CanDeletePoint))]
        private void DeletePoint()
        {
            if (SelectedRefPoint.Handle != null)
                _vdContainer.DeleteFigure(SelectedRefPoint.Handle);
            int index = ReferencePoints.IndexOf(SelectedRefPoint);
            ReferencePoints.RemoveAt(index);
            // Selection moves to the previous point, which always exists because index 0 cannot be
            // deleted.
            SelectedRefPoint = ReferencePoints[index - 1];
        }

        /// <summary>
        /// Requires the fixed first point plus at least two picked points.
        /// </summary>
        private bool CanOk() => ReferencePoints.Count > 2;
        [RelayCommand(CanExecute = nameof(CanOk))]
        private void Ok()
        {
            // The first point's insertion point becomes the base point of the new block.
            _vdContainer.MakeBlockFromDocument(InitStyle.TempGeoRefBlock, ReferencePoints[0].InsertionPoint);
            vdBlock block = (vdBlock)_vdContainer.Document.Blocks.Last;
            // The text after the colon is kept, so "1:500" gives the label "500".
            block.Label = ActualScale.Split(':')[1];
            _confirmed = true;
            CloseRequested.Invoke(this, EventArgs.Empty);
        }

        #region Private Methods

        private void SetVdVisualProperties()
        {
            // Hides the crosshair, layout bar, menus, osnap bar, standard bar, toolbars and status
            // bar, leaving only the drawing area.
            FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutCrossHair, false);
            FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutLayoutBar, false);
            FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutMenus, false);
            FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutOsnapMode, false);
            FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutStandardBar, false);
            FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutToolBars, false);
            FramedControl.SetStatusBarOption(vdControls.vdFramedControl.StatusBarOptions.All, false);
            _vdContainer.SetColors(App.Current.GetColorFromResources("ControlLightColor"),
                App.Current.GetColorFromResources("ForegroundColor"), App.Current.GetColorFromResources("CursorColor"), App.Current.GetColorFromResources("OsnapColor"));
            _vdContainer.ApplyVisualSettings(true);
            _vdContainer.ApplyScaleFactor(App.Current.ActualScreen.Scale);
            _vdContainer.AutoGrip = false;
            // Applies the theme background and foreground colours to the child controls of the
            // framed control's second child; toolstrips also need their items coloured, since
            // items have their own colours.
            foreach (var control in ((System.Windows.Forms.Control)FramedControl).Controls[1].Controls)
            {
                ((System.Windows.Forms.Control)control).BackColor = App.Current.GetColorFromResources("BackgroundColor");
                ((System.Windows.Forms.Control)control).ForeColor = App.Current.GetColorFromResources("ForegroundColor");
                if (((System.Windows.Forms.Control)control) is System.Windows.Forms.ToolStrip toolStrip)
                {
                    foreach (var obj in toolStrip.Items)
                    {
                        var item = (System.Windows.Forms.ToolStripItem)obj;
                        item.BackColor = App.Current.GetColorFromResources("BackgroundColor");
                        item.ForeColor = App.Current.GetColorFromResources("ForegroundColor");
                    }
                }
            }
        }

        /// <summary>
        /// Finds the lowest free number n for a name "Rn", assuming point n sits at index n. With
        /// [base, R1, R2] it returns 3; with [base, R2] it returns 1, so R1 is inserted before R2.
        /// </summary>
        private int GenerateID()
        {
            for (int x = 1; x <= ReferencePoints.Count; x++)
            {
                if (ReferencePoints.Count == x)
                    return x;
                else if (ReferencePoints[x].Name != "R" + x.ToString())
                    return x;
            }
            // Reached only when the list is empty, giving 0.
            return ReferencePoints.Count;
        }

        #endregion Private Methods

        #region Init GUI

        private ObservableCollection<string> InitScales() =>
            new ObservableCollection<string>() { "1:1", "1:10", "1:50", "1:100", "1:200", "1:250",
                "1:500", "1:1000", "1:2500", "1:5000"};

        #endregion Init GUI

        #region Observable Properties

        /// <summary>
        /// Runs when the user toggles snapping, which only happens after Loaded has created the
        /// container.
        /// </summary>
        partial void OnOsnapModeChanged(bool value)
        {
            if (value)
            {
                _vdContainer.AddOsnapMode("END");
                _vdContainer.AddOsnapMode("MID");
                _vdContainer.AddOsnapMode("CEN");
                _vdContainer.AddOsnapMode("INTERS");
            }
            else
            {
                _vdContainer.RemoveOsnapMode("END");
                _vdContainer.RemoveOsnapMode("MID");
                _vdContainer.RemoveOsnapMode("CEN");
                _vdContainer.RemoveOsnapMode("INTERS");
            }
        }

        #endregion Observable Properties
    }
}
