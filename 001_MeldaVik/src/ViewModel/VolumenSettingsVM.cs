/*
 * Holds editable copies of a VolumenSettings object's values as observable properties and steps
 * the text height on a 0.05 grid. Ok writes back only the values that differ, with doubles
 * compared at a 0.001 tolerance, and sets _changed. Ok and Cancel both then send a
 * VolumenSettingsApplyMessage carrying that flag through the default weak-reference messenger. Ok
 * reads _settings, which only the constructor taking settings assigns.
 */
using System;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.Model;
using MeldaVik.ViewModel.Messages;

namespace MeldaVik.ViewModel
{
    public partial class VolumenSettingsVM : ObservableObject
    {
        private readonly VolumenSettings _settings;
        /// <summary>
        /// Nothing resets this flag, so after Ok commits a change, a later Cancel also reports
        /// true.
        /// </summary>
        private bool _changed;
        [ObservableProperty]
        private bool? _exEmDiff;
        [ObservableProperty]
        private bool _rasterActive;
        [ObservableProperty]
        private double _resWidth;
        [ObservableProperty]
        private double _resHeight;
        /// <summary>
        /// Re-evaluating the Down command on every change disables it once the height drops to
        /// 0.05.
        /// </summary>
        [ObservableProperty, NotifyCanExecuteChangedFor(nameof(TextHeightDownCommand))]
        private double _textHeight;

        public VolumenSettingsVM()
        {
        }

        public VolumenSettingsVM(VolumenSettings settings)
        {
            _settings = settings;
            ExEmDiff = settings.ExEmDiff;
            RasterActive = settings.RasterActive;
            ResWidth = settings.ResWidth;
            ResHeight = settings.ResHeight;
            TextHeight = settings.TextHeight;
            ObmenoLanguage = App.Current.LanguageManager;
        }

        public OBMENO_LanguageManager.ObmenoLanguageManager ObmenoLanguage { get; }

        [RelayCommand]
        private void TextHeightUp()
        {
            // An off-grid height first snaps to the next step up instead of adding 0.05, so 0.12
            // becomes 0.15 rather than 0.17.
            if (!AlignTextHeight(true))
                TextHeight += 0.05;
        }

        /// <summary>
        /// Disabled at 0.05 or below, so a Down step from an on-grid value never reaches zero.
        /// </summary>
        private bool CanTextHeightDown() => TextHeight > 0.05;

        [RelayCommand(CanExecute = nameof(CanTextHeightDown))]
        private void TextHeightDown()
        {
            if (!AlignTextHeight(false))
                TextHeight -= 0.05;
        }

        [RelayCommand]
        private void Cancel() => WeakReferenceMessenger.Default.Send(new VolumenSettingsApplyMessage(_changed));

        [RelayCommand]
        private void Ok()
        {
            if (_settings.ExEmDiff != ExEmDiff)
            {
                _settings.ExEmDiff = ExEmDiff;
                _changed = true;
            }
            if (_settings.RasterActive != RasterActive)
            {
                _settings.RasterActive = RasterActive;
                _changed = true;
            }
            // The tolerance keeps tiny floating-point differences from counting as a change.
            if (Math.Abs(_settings.ResWidth - ResWidth) > 0.001)
            {
                _settings.ResWidth = ResWidth;
                _changed = true;
            }
            if (Math.Abs(_settings.ResHeight - ResHeight) > 0.001)
            {
                _settings.ResHeight = ResHeight;
                _changed = true;
            }
            if (Math.Abs(_settings.TextHeight - TextHeight) > 0.001)
            {
                _settings.TextHeight = TextHeight;
                _changed = true;
            }
            WeakReferenceMessenger.Default.Send(new VolumenSettingsApplyMessage(_changed));
        }

        private bool AlignTextHeight(bool up)
        {
            // Scaling by 20 counts height in 0.05 units, and a whole number means it is already on
            // the grid. For example, 0.12 gives 2.4, which floors to 2 and yields 0.1.
            double f = TextHeight * 20;
            if (f % 1 == 0)
                return false;

            if (up)
                TextHeight = Math.Ceiling(f) / 20;
            else
                TextHeight = Math.Floor(f) / 20;
            return true;
        }
    }
}
