/*
 * Manages the layers of a VectorDraw drawing reached through IVdContainer, for a dialog bound to
 * this view model. The constructor loads line types, line weights and layers into LayerInfoVM rows
 * and opens an undo group with "BEGIN", so every change made while the dialog is open lands in
 * that group. Header toggles push their flags to all rows, and row commands copy the clicked row's
 * state to the current multi-selection, which SelectionChanged keeps in _selectedLayers. Close
 * ends the group and either keeps it, after Ok, or rolls it back, then reports the outcome through
 * WeakReferenceMessenger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.View;
using LayerInfo = MeldaVik.Model.LayerInfo;
using MeldaVik.ViewModel.Messages;
using OBMENO_Files.Utilities;
using OBMENO_LanguageManager;
using OBMENO_Utilities;
using OBMENO_Utilities.Model;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.ViewModel
{
    public partial class LayerManagerVM : ObservableObject
    {
        /// <summary>
        /// Set to false while layers about to be deleted are shown, so the dialog is out of the way
        /// of the drawing.
        /// </summary>
        [ObservableProperty] private bool _windowVisible = true;
        [ObservableProperty] private LayerInfoVM _itemToScroll;
        [ObservableProperty] private LayerInfoVM _selectedLayer;
        [ObservableProperty] private SelectionMode _selectionMode = SelectionMode.Extended;
        [ObservableProperty] private bool _multiSelection;
        [ObservableProperty] private bool _allOn = true;
        [ObservableProperty] private bool _allFrozen;
        [ObservableProperty] private bool _allLock;
        private readonly IVdContainer _vdContainer;
        /// <summary>
        /// Replaced as a whole by SelectionChanged and kept apart from SelectedLayer; the
        /// CanExecute checks of add, rename and delete read this list.
        /// </summary>
        private IList<LayerInfoVM> _selectedLayers = new List<LayerInfoVM>();

        public bool TouchEnabled { get; } = true;

        /// <summary>
        /// Keyed by layer name: Item1 holds On and Item2 holds Frozen, written by
        /// SaveLayersVisibility and read back by SetDefaultVisibility.
        /// </summary>
        private readonly Dictionary<string, Tuple<bool, bool>> _allLayersVisibility = new();
        private string _tempActiveLayerName;
        /// <summary>
        /// Set only by Ok; Close uses it to choose between keeping and reverting the undo group.
        /// </summary>
        private bool _statusChanged;

        public LayerManagerVM()
        {
        }

        public LayerManagerVM(IVdContainer vdContainer, bool touchEnabled)
        {
            _vdContainer = vdContainer;
            TouchEnabled = touchEnabled;

            LineTypesCollection =
                new ObservableCollection<LineType>(_vdContainer.GetAllLineTypes(null,
                    App.Current.ActualScreen.Scale));
            // The ByLayer entry is taken out so rows cannot offer it as their own line type; First
            // throws if neither spelling is present.
            LineTypesCollection.Remove(LineTypesCollection.First(x => x.Name == "ByLayer" || x.Name == "BYLAYER"));

            LineWeightsCollection =
                new ObservableCollection<LineWeight>(_vdContainer.GetAllLineWeights(null));
            LineWeightsCollection.Remove(LineWeightsCollection.First(x => x.Name == "ByLayer" || x.Name == "BYLAYER"));

            Layers = new ObservableCollection<LayerInfoVM>();
            // Must run after both collections are filled, because each row looks up its line type
            // by name and its weight by OriginalValue in them.
            InitLayers();

            // Fields are set directly rather than through the generated properties; First throws
            // if no layer is flagged Active.
            _selectedLayer = Layers.First(x => x.Active);
            _selectedLayers.Add(_selectedLayer);
            _itemToScroll = _selectedLayer;

            ObmenoLanguage = App.Current.LanguageManager;

            // Opens the undo group that Close later ends with "END".
            _vdContainer.UndoHistory.Undo("BEGIN"); //Startet Übersteuerung
        }

        #region Properties

        public ObmenoLanguageManager ObmenoLanguage { get; }
        public ObservableCollection<LayerInfoVM> Layers { get; }
        public ObservableCollection<LineType> LineTypesCollection { get; }
        public ObservableCollection<LineWeight> LineWeightsCollection { get; }

        #endregion

        #region Property changes

        partial void OnMultiSelectionChanged(bool value)
        {
            // Multiple toggles rows with a plain click, while Extended needs Ctrl or Shift for
            // more than one row.
            SelectionMode = value ? SelectionMode.Multiple : SelectionMode.Extended;
        }

        partial void OnAllOnChanged(bool value)
        {
            foreach (var layer in Layers)
                layer.On = value;
        }

        partial void OnAllFrozenChanged(bool value)
        {
            // The active layer is skipped, so it never ends up frozen.
            foreach (var layer in Layers.Where(x => !x.Active))
                layer.Frozen = value;

            // Repaints the drawing so the changed freeze states become visible.
            _vdContainer.Redraw(true);
        }

        partial void OnAllLockChanged(bool value)
        {
            foreach (var layer in Layers)
                layer.Lock = value;
        }

        #endregion

        #region Commands

        [RelayCommand(CanExecute = nameof(CanAddNewLayer))]
        private void AddNewLayer()
        {
            // The duplicate becomes the active layer, and the rebuilt list then selects it, since
            // RefreshListView selects the active row.
            _vdContainer.SetActiveLayer(SelectedLayer.Duplicate());
            RefreshListView();
        }

        private bool CanAddNewLayer()
        {
            // Duplication works from exactly one selected row.
            return _selectedLayers.Count == 1;
        }

        [RelayCommand(CanExecute = nameof(CanRenameLayer))]
        private void RenameLayer()
        {
            // Only switches the row into edit mode.
            SelectedLayer.Editable = true;
        }

        private bool CanRenameLayer()
        {
            return SelectedLayer is not null && SelectedLayer.Name != "0" && _selectedLayers.Count == 1;
        }

        [RelayCommand(CanExecute = nameof(CanDeleteLayer))]
        private void DeleteLayer()
        {
            // If every selected layer is empty, a plain confirmation is enough; otherwise the
            // layers are shown isolated first.
            if (AreSelectedLayersEmpty())
            {
                var dialogResult = _selectedLayers.Count == 1
                    ? ObmenoWindowManager.ShowObmenoMessageBox(
                        string.Format(ObmenoLanguage.GetText(405), SelectedLayer.Name),
                        ObmenoLanguage.GetText(406), EObmenoMessageBoxButton.YesNo,
                        EObmenoMessageBoxImage.Question)
                    : ObmenoWindowManager.ShowObmenoMessageBox(
                        ObmenoLanguage.GetText(407),
                        ObmenoLanguage.GetText(408),
                        EObmenoMessageBoxButton.YesNo,
                        EObmenoMessageBoxImage.Question);

                if (dialogResult == MessageBoxResult.Yes)
                {
                    DeleteAllSelectedLayers();
                    RefreshListView();
                }

                // The zoom to extents runs whether or not the user agreed.
                _vdContainer.ExtendedZoom();
                return;
            }

            WindowVisible = false;

            // Saves the current visibility, then shows only the selected layers before the
            // question is asked.
            ShowLayersToDelete();

            var result = _selectedLayers.Count == 1
                ? ObmenoWindowManager.ShowObmenoMessageBox(
                    string.Format(ObmenoLanguage.GetText(409), SelectedLayer.Name),
                    ObmenoLanguage.GetText(406), EObmenoMessageBoxButton.YesNo,
                    EObmenoMessageBoxImage.Question)
                : ObmenoWindowManager.ShowObmenoMessageBox(
                    ObmenoLanguage.GetText(410),
                    ObmenoLanguage.GetText(408),
                    EObmenoMessageBoxButton.YesNo,
                    EObmenoMessageBoxImage.Question);

            // Visibility and the active layer are restored before deleting, whatever the answer,
            // so the saved states are not lost.
            SetDefaultVisibility();

            if (result == MessageBoxResult.Yes)
            {
                DeleteAllSelectedLayers();
                RefreshListView();
            }

            _vdContainer.ExtendedZoom();
            WindowVisible = true;
        }

        private bool CanDeleteLayer()
        {
            // At least one row must be selected, and none of them may be layer "0" or the active
            // layer.
            return _selectedLayers.Count > 0 && _selectedLayers.All(x => x.Name != "0") &&
                   _selectedLayers.All(x => !x.Active);
        }

        [RelayCommand]
        private void LayerNameChanging(string layerName)
        {
        }

        [RelayCommand]
        private void LayerNameChanged(string layerName)
        {
        }

        [RelayCommand]
        private void SelectionChanged(IList list)
        {
            // The view passes its selected items; the copy is cast to rows, and the three commands
            // then re-check whether they can run.
            _selectedLayers = list.Cast<LayerInfoVM>().ToList();
            RenameLayerCommand.NotifyCanExecuteChanged();
            AddNewLayerCommand.NotifyCanExecuteChanged();
            DeleteLayerCommand.NotifyCanExecuteChanged();
        }

        [RelayCommand]
        private void ChangeActiveLayer(string layerName)
        {
            var oldActive = _vdContainer.GetActiveLayerName();
            // If the drawing refuses the new active layer, the list is left as it was.
            if (!_vdContainer.SetActiveLayer(layerName)) return;

            // The old row's Active flag is cleared here, because the rows are not rebuilt.
            Layers.First(x => x.Name == oldActive).Active = false;
            SelectedLayer = Layers.First(x => x.Name == layerName);
            // An active layer is always made visible, thawed and unlocked.
            SelectedLayer.On = true;
            SelectedLayer.Frozen = false;
            SelectedLayer.Lock = false;
        }

        [RelayCommand]
        private void Visible(string layerName)
        {
            // Acts only when more than one row is selected and the clicked row is one of them; its
            // current On value is copied to the rest, e.g. switching off one of three selected
            // rows switches off all three.
            if (_selectedLayers.Count <= 1 || !_selectedLayers.Any(x => x.Name == layerName)) return;

            var visible = Layers.First(x => x.Name == layerName).On;

            foreach (var layer in _selectedLayers)
                layer.On = visible;
        }

        [RelayCommand]
        private void Freeze(string layerName)
        {
            if (_selectedLayers.Count > 1 && _selectedLayers.Any(x => x.Name == layerName))
            {
                var visible = Layers.First(x => x.Name == layerName).Frozen;

                // As with the header toggle, the active layer keeps its freeze state.
                foreach (var layer in _selectedLayers.Where(x => !x.Active))
                    layer.Frozen = visible;
            }

            // The repaint also runs when only one row changed.
            _vdContainer.Redraw(true);
        }

        [RelayCommand]
        private void LockOn(string layerName)
        {
            if (_selectedLayers.Count <= 1 || !_selectedLayers.Any(x => x.Name == layerName)) return;

            var lockOn = Layers.First(x => x.Name == layerName).Lock;

            foreach (var layer in _selectedLayers)
                layer.Lock = lockOn;
        }

        [RelayCommand]
        private void ChooseColor(string layerName)
        {
            var layer = Layers.First(x => x.Name == layerName);
            var vmColorPicker = new ColorPickerVM(layer.Color);
            var colorPicker = new ColorPicker(vmColorPicker);

            // Modal; the layer colour changes only if the picker reports that a colour was chosen.
            colorPicker.ShowDialog();

            if (vmColorPicker.ColorPicked)
                layer.Color = vmColorPicker.ActualColorBrush;
        }

        [RelayCommand]
        private void Ok()
        {
            // Only records consent; the undo work happens in Close.
            _statusChanged = true;
        }

        [RelayCommand]
        private void Close()
        {
            _vdContainer.UndoHistory.Undo("END"); //Beendet Übersteuerung
            // After Ok the group is dropped from the history and the changes stay; without Ok,
            // Undo("GROUP") reverts them and ClearRedo removes the redo entries.
            if (_statusChanged)
                _vdContainer.UndoHistory.DeleteGroup(); //Löscht die durch die Übersteuerung aufgenommenen Änderungen
            else
            {
                _vdContainer.UndoHistory.Undo("GROUP"); //Macht die durch die Übersteuerung aufgenommenen Änderungen rückgängig, ohne diese zu löschen
                _vdContainer.UndoHistory.ClearRedo(); //Löscht die durch die Übersteuerung aufgenommenen Änderungen
            }

            // Listeners learn whether the changes were kept.
            WeakReferenceMessenger.Default.Send(new LayerManagerCompletedMessage(_statusChanged));
        }

        #endregion

        #region Functions

        private void InitLayers()
        {
            var allLayers = _vdContainer.GetAllLayers();
            foreach (var layer in allLayers.Values)
            {
                // Each drawing layer becomes a new row; the line type is matched by the name the
                // container reports, the weight by comparing OriginalValue with the layer's
                // LineWeight as int.
                Layers.Add(new LayerInfoVM(new LayerInfo(layer),
                    LineTypesCollection.First(x => x.Name == _vdContainer.GetLayerLineType(layer.Name)),
                    LineWeightsCollection.First(x => x.OriginalValue == (int) layer.LineWeight),
                    _vdContainer));
            }
        }

        private bool AreSelectedLayersEmpty()
        {
            // Starts as true, so an empty selection counts as empty; the loop stops at the first
            // layer that has content. Example: A empty, B filled gives false.
            var empty = true;
            foreach (var layer in _selectedLayers)
            {
                empty = _vdContainer.IsLayerEmpty(layer.Name);
                if (!empty)
                    break;
            }

            return empty;
        }

        private void ShowLayersToDelete()
        {
            // Cleared first because Dictionary.Add throws on a name already present from an
            // earlier preview.
            _allLayersVisibility.Clear();
            SaveLayersVisibility();
            // The first selected layer is made active for the preview, so every unselected layer,
            // including the previously active one, can be frozen.
            _vdContainer.SetActiveLayer(_selectedLayers.First().Name);

            foreach (var layer in Layers)
            {
                if (_selectedLayers.Contains(layer))
                {
                    layer.On = true;
                    layer.Frozen = false;
                }
                else
                {
                    layer.On = false;
                    layer.Frozen = true;
                }
            }

            _vdContainer.ExtendedZoom();
        }

        private void SaveLayersVisibility()
        {
            foreach (var layer in Layers)
            {
                _allLayersVisibility.Add(layer.Name, new Tuple<bool, bool>(layer.On, layer.Frozen));
            }

            // The active layer name is saved so SetDefaultVisibility can make it active again.
            _tempActiveLayerName = Layers.First(x => x.Active).Name;
        }

        private void SetDefaultVisibility()
        {
            // The former active layer is restored before the saved flags are written back to every
            // row.
            _vdContainer.SetActiveLayer(_tempActiveLayerName);
            foreach (var layer in Layers)
            {
                layer.On = _allLayersVisibility[layer.Name].Item1;
                layer.Frozen = _allLayersVisibility[layer.Name].Item2;
            }
        }

        private void RefreshListView()
        {
            // Rows are rebuilt from the drawing, so deleted or added layers are picked up.
            Layers.Clear();
            InitLayers();

            SelectedLayer = Layers.First(x => x.Active);
            ItemToScroll = SelectedLayer;
        }

        private void DeleteAllSelectedLayers()
        {
            foreach (var layer in _selectedLayers)
            {
                try
                {
                    // A layer that fails to delete is reported and logged, and the loop goes on
                    // with the next one.
                    _vdContainer.DeleteLayer(layer.Name, false);
                }
                catch (Exception e)
                {
                    ObmenoWindowManager.ShowObmenoMessageBox(
                        string.Format(ObmenoLanguage.GetText(411), layer.Name),
                        ObmenoLanguage.GetText(406), EObmenoMessageBoxButton.OK, EObmenoMessageBoxImage.Warning);
                    // The inner exception's message is logged when there is one, otherwise the
                    // outer message.
                    Logger.WriteToLogFile(e.InnerException != null ? e.InnerException.Message : e.Message);
                }
            }
        }

        #endregion
    }
}
