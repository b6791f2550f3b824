/*
 * View model for a dialog of eight object-snap checkboxes, kept in step with the container's
 * OsnapModes list of mode codes. Each checkbox's change hook adds or removes its code in the
 * container as the user toggles it. A tri-state "all" box either sets all eight at once or is
 * recomputed from them. Ok writes the container's modes into the app settings when they differ,
 * Cancel restores the container from the settings, and Close sends a completion message.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.Interfaces;
using MeldaVik.ViewModel.Messages;
using OBMENO_LanguageManager;

namespace MeldaVik.ViewModel
{
    public partial class OsnapModeVM : ObservableObject
    {
        #region Constructor

        public OsnapModeVM() { }

        public OsnapModeVM(IVdContainer vdContainer)
        {
            _vdContainer = vdContainer;
            ObmenoLanguage = App.Current.LanguageManager;
            // Initialisation writes backing fields rather than properties, so the change hooks do
            // not fire and the container's list is not modified while the dialog is being loaded.
            InitAll();
        }

        #endregion

        #region Fields

        private readonly IVdContainer _vdContainer;

        [ObservableProperty]
        bool _isEndChecked;
        [ObservableProperty]
        bool _isMidChecked;
        [ObservableProperty]
        bool _isCenChecked;
        [ObservableProperty]
        bool _isInsChecked;
        [ObservableProperty]
        bool _isPerChecked;
        [ObservableProperty]
        bool _isNeaChecked;
        [ObservableProperty]
        bool _isIntersChecked;
        [ObservableProperty]
        bool _isNodeChecked;
        [ObservableProperty]
        bool? _isAllChecked;

        #endregion

        #region Properties

        public ObmenoLanguageManager ObmenoLanguage { get; }

        #endregion

        #region Commands

        /// <summary>
        /// A click on the "all" box moves it to a definite state: false becomes true and
        /// indeterminate becomes false, so the later cast to bool cannot see null. For example,
        /// clicking while indeterminate clears all eight boxes, and each one removes its mode.
        /// </summary>
        [RelayCommand]
        private void AllCheckedChanged()
        {
            if (_isAllChecked == false) IsAllChecked = true;
            if (_isAllChecked == null) IsAllChecked = false;
            SetAll((bool)_isAllChecked);
        }

        [RelayCommand]
        private void AllChecked()
        {
            // Recomputes the tri-state "all" box after a single checkbox changes.
            IsAllChecked = AllCheckedStatus();
        }

        [RelayCommand]
        private void Cancel()
        {
            // Discards the edits by restoring the container's modes from the saved settings.
            _vdContainer.OsnapModes = App.Current.Settings.OsnapModes;
        }

        [RelayCommand]
        private void Ok()
        {
            List<string> settingsOsnapModeList = App.Current.Settings.OsnapModes;
            // The comparison ignores order, so settings [END, MID] and container [MID, END] count
            // as equal and nothing is written; otherwise the settings list is cleared and refilled
            // in place.
            if (settingsOsnapModeList.Count != _vdContainer.OsnapModes.Count || !settingsOsnapModeList.TrueForAll(x => _vdContainer.OsnapModes.Contains(x)))
            {
                App.Current.Settings.OsnapModes.Clear();
                foreach (string modes in _vdContainer.OsnapModes)
                {
                    App.Current.Settings.OsnapModes.Add(modes);
                }
            }
        }

        [RelayCommand]
        private void Close()
        {
            // Signals listeners that the dialog is finished, passing true.
            WeakReferenceMessenger.Default.Send(new OsnapModeCompletedMessage(true));
        }

        #endregion

        #region Property Changed

        partial void OnIsEndCheckedChanged(bool value) => AddOrRemoveOsnapMode(value, "END");

        partial void OnIsMidCheckedChanged(bool value) => AddOrRemoveOsnapMode(value, "MID");

        partial void OnIsCenCheckedChanged(bool value) => AddOrRemoveOsnapMode(value, "CEN");

        partial void OnIsInsCheckedChanged(bool value) => AddOrRemoveOsnapMode(value, "INS");

        partial void OnIsPerCheckedChanged(bool value) => AddOrRemoveOsnapMode(value, "PER");

        partial void OnIsNeaCheckedChanged(bool value) => AddOrRemoveOsnapMode(value, "NEA");

        partial void OnIsIntersCheckedChanged(bool value) => AddOrRemoveOsnapMode(value, "INTERS");

        partial void OnIsNodeCheckedChanged(bool value) => AddOrRemoveOsnapMode(value, "NODE");

        #endregion

        #region Private Methods

        private void InitAll()
        {
            foreach (string x in _vdContainer.OsnapModes) InitOne(x);

            // Exactly eight entries means every mode is on. Any other non-empty list whose first
            // entry is not "NONE", such as [END, MID], makes the box indeterminate. An empty list
            // or a leading "NONE" leaves it unchecked.
            if (_vdContainer.OsnapModes.Count == 8) _isAllChecked = true;
            else if (_vdContainer.OsnapModes.Count >= 1 && _vdContainer.OsnapModes[0] != "NONE") _isAllChecked = null;
            else _isAllChecked = false;
        }

        private void InitOne(string value)
        {
            // Unknown codes, including "NONE", match no case and leave every box unchecked.
            switch (value)
            {
                case "END":
                    _isEndChecked = true;
                    break;
                case "MID":
                    _isMidChecked = true;
                    break;
                case "CEN":
                    _isCenChecked = true;
                    break;
                case "INS":
                    _isInsChecked = true;
                    break;
                case "PER":
                    _isPerChecked = true;
                    break;
                case "NEA":
                    _isNeaChecked = true;
                    break;
                case "INTERS":
                    _isIntersChecked = true;
                    break;
                case "NODE":
                    _isNodeChecked= true;
                    break;
            }
        }

        private void AddOrRemoveOsnapMode(bool on, string mode)
        {
            if (on)
            {
                _vdContainer.AddOsnapMode(mode);
                return;
            }
            _vdContainer.RemoveOsnapMode(mode);
        }

        /// <summary>
        /// Goes through the properties so that each change hook updates the container; a box
        /// already at the given value does not raise its hook.
        /// </summary>
        private void SetAll(bool value)
        {
            IsEndChecked = value;
            IsMidChecked = value;
            IsCenChecked = value;
            IsInsChecked = value;
            IsPerChecked = value;
            IsNeaChecked = value;
            IsIntersChecked = value;
            IsNodeChecked = value;
        }

        /// <summary>
        /// Returns true when all eight boxes are checked, false when none are, and null for any
        /// mix.
        /// </summary>
        private bool? AllCheckedStatus()
        {
            if (IsEndChecked && IsMidChecked && IsCenChecked && IsInsChecked && IsPerChecked && IsNeaChecked && IsIntersChecked && IsNodeChecked) return true;
            if (!IsEndChecked && !IsMidChecked && !IsCenChecked && !IsInsChecked && !IsPerChecked && !IsNeaChecked && !IsIntersChecked && !IsNodeChecked) return false;
            return null;
        }

        #endregion
    }
}
