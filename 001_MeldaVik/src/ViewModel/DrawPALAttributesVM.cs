/*
 * Drives the interactive placement of attribute labels on a drawing. A DrawPALAttributesMessage
 * makes the panel visible, stores the name it carries and starts the sequence. Start has the user
 * pick an object, then an arrow point when the object is a line, then a text position. Start also
 * switches the three image paths between the active and done images, then draws the attribute as
 * one undo group. Next repeats with the same name, Delete removes the last text and leader first,
 * and Cancel or an aborted prompt hides the panel and sends a completion message.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using VectorDraw.Professional.vdObjects;
using MeldaVik.ViewModel.Messages;
using MeldaVik.Utilities;
using OBMENO_LanguageManager;

namespace MeldaVik.ViewModel
{
    public partial class DrawPALAttributesVM : ObservableRecipient, IRecipient<DrawPALAttributesMessage>
    {
        private string _palName = null!;
        private readonly IVdContainer _vdContainer;
        private readonly IPALManager _PALManager;
        /// <summary>
        /// Replaced by a fresh definition at the start of each Start call; Delete and Hide act on
        /// whichever definition was built last, so they rely on Start having run at least once.
        /// </summary>
        private PALAttributeDef _newAttribute = null!;

        [ObservableProperty]
        private bool _visible;

        [ObservableProperty]
        private bool _isArrowChecked = true;

        [ObservableProperty]
        private bool _isArrowEnabled;

        [ObservableProperty]
        private bool _isNextEnabled;

        [ObservableProperty]
        private string _elementAnimPath = "/Resources/cross.png";

        [ObservableProperty]
        private string _arrowPositionAnimPath = "/Resources/cross.png";

        [ObservableProperty]
        private string _textPositionAnimPath = "/Resources/cross.png";

        public DrawPALAttributesVM()
        {
                
        }

        public DrawPALAttributesVM(IPALManager PALManager, IVdContainer vdContainer)
        {
            ObmenoLanguage = App.Current.LanguageManager;
            _PALManager = PALManager;
            _vdContainer = vdContainer;

            // Activating the recipient registers it with the messenger, so from here on Receive is
            // called for each DrawPALAttributesMessage.
            IsActive = true;
        }

        public ObmenoLanguageManager ObmenoLanguage { get; }

        [RelayCommand]
        private void Next()
        {
            Start(_palName);
        }

        [RelayCommand]
        private void Delete()
        {
            // The BEGIN/END pair groups the text and leader deletions into a single undo step.
            _vdContainer.UndoHistory.Undo("BEGIN");
            _vdContainer.DeleteFigure(_newAttribute.TextHandle);

            // The leader handle can be null, so DeleteFigure is called for it only when one is
            // set.
            if (_newAttribute.LeaderHandle != null)
            {
                _vdContainer.DeleteFigure(_newAttribute.LeaderHandle!);
            }

            _vdContainer.UndoHistory.Undo("END");

            // After deleting, a new placement starts for the same name instead of closing the
            // panel.
            Start(_palName);
        }

        [RelayCommand]
        private void Cancel()
        {
            _vdContainer.Cancel(true);
            Hide();
        }

        private void Hide()
        {
            Visible = false;
            // Hide can run before any object was picked, and then there is no highlight to remove.
            if (!_newAttribute.SelectedObject.IsEmpty)
            {
                _vdContainer.HighLightEntity(_newAttribute.SelectedObject.Handle, false);
            }

            // Sent on each hide, whether from Cancel or an aborted prompt; the flag is always true
            // here.
            Messenger.Send(new DrawPALAttributesCompletedMessage(true));
        }

        public void Start(string palName)
        {
            // Next stays disabled until a whole attribute is drawn, and the arrow option can only
            // be changed while the object is being picked.
            IsNextEnabled = false;
            IsArrowEnabled = true;
            ElementAnimPath = "/Resources/Bildmarke360Spin.gif";
            ArrowPositionAnimPath = "/Resources/cross.png";
            TextPositionAnimPath = "/Resources/cross.png";

            // Each pass starts from a new definition built from the current point and line
            // attribute settings and text height.
            _newAttribute = new PALAttributeDef(App.Current.Settings.PALManager.PointAttributes, App.Current.Settings.PALManager.LineAttributes, App.Current.Settings.PALManager.AttributesHeight);

            // A null result means the user aborted and the panel closes; an empty result means
            // nothing usable was picked, so the prompt repeats.
            while (_newAttribute.SelectedObject.IsEmpty)
            {
                SelectedObject? selectedObject = _PALManager.SelectObject(palName,
                    ObmenoLanguage.GetText(463),
                    ObmenoLanguage.GetText(464));
                if (selectedObject == null)
                {
                    Hide();
                    return;
                }

                if (!selectedObject.IsEmpty)
                {
                    _newAttribute.SelectedObject = selectedObject;
                    _vdContainer.HighLightEntity(selectedObject.Handle, true);
                }
            }
            ElementAnimPath = "/Resources/ok.png";
            IsArrowEnabled = false;

            // The arrow option is read once here, after IsArrowEnabled was turned off, so it
            // cannot change for the rest of this run.
            _newAttribute.WithArrow = IsArrowChecked;
            if (IsArrowChecked)
            {
                // For a point the insertion point comes from the point itself; for a line the user
                // picks it on the curve below.
                if (_newAttribute.SelectedObject.ObmenoPoint != null)
                {
                    _newAttribute.SetInsertionPointFromObmenoPoint();
                }

                if (_newAttribute.SelectedObject.ObmenoLine != null)
                {
                    ArrowPositionAnimPath = "/Resources/Bildmarke360Spin.gif";
                    _vdContainer.AddOsnapMode("NEA");

                    bool? result;
                    // PointOnCurve returns null to abort, false to ask again, and true once
                    // InsertionPoint has been filled.
                    do
                    {
                        result = _PALManager.PointOnCurve(_newAttribute.SelectedObject.ObmenoLine,
                            out _newAttribute.InsertionPoint,
                            ObmenoLanguage.GetText(465));
                        if (result == null)
                        {
                            Hide();
                            return;
                        }
                    } while (!result.Value);

                    ArrowPositionAnimPath = "/Resources/ok.png";
                }
            }

            TextPositionAnimPath = "/Resources/Bildmarke360Spin.gif";
            if (!_vdContainer.GetUserPoint(out _newAttribute.TextPosition,
                ObmenoLanguage.GetText(466)))
            {
                Hide();
                return;
            }
            _newAttribute.SetTextPositionOnTheSameLevel();
            TextPositionAnimPath = "/Resources/ok.png";

            // The drawing is grouped as one undo step, like the deletion in Delete.
            _vdContainer.UndoHistory.Undo("BEGIN");
            _PALManager.DrawAttribute(_newAttribute, ObmenoLanguage.GetText(256));
            _vdContainer.UndoHistory.Undo("END");

            _vdContainer.HighLightEntity(_newAttribute.SelectedObject.Handle, false);

            // Every abort path returns earlier, so Next is enabled only after a successful draw.
            IsNextEnabled = true;
        }

        public void Receive(DrawPALAttributesMessage message)
        {
            Visible = true;
            // The name is kept so Next and Delete can restart the sequence with it.
            _palName = message.Value;

            Start(_palName);
        }
    }
}
