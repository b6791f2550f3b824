/*
 * Settings view model that copies values from App.Current.Settings, MachineSettings and the
 * IVdContainer into observable fields when constructed, lets the settings dialog edit them, and
 * has Save write back only the values that differ, applying side effects along the way. Those side
 * effects are a theme switch, a language and culture switch, a new auto-save interval, container
 * updates and messenger notifications. A small editor for user commands works on a copied list.
 * SelectedUserOrderIndex decides which entry fills UserOrderTitle and UserOrder, and which move
 * and delete commands are enabled. Changes reach the shared settings only when Save runs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using obmeno.LizenzServer.View;
using MeldaVik;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.Utilities;
using MeldaVik.View;
using MeldaVik.ViewModel.Messages;
using OBMENO_Flags.ViewModel;
using OBMENO_LanguageManager;
using OBMENO_Styles.Themes;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;

namespace MeldaVik.ViewModel
{
    public partial class SettingsVM : ObservableObject
    {
        /// <summary>
        /// Drawing container; it supplies the line weight, block attribute handles, file path and
        /// version, and Save writes changes back to it. It stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private readonly IVdContainer _vdContainer;

        [ObservableProperty]
        private bool _helpModeEnabled;

        [ObservableProperty]
        private bool _touchModeEnabled;

        [ObservableProperty]
        private EThemes _actualTheme;

        [ObservableProperty]
        private int _autoSaveInterval;

        [ObservableProperty]
        private int _autoSaveFilesAge;

        [ObservableProperty]
        private bool _lineWeightOn;

        [ObservableProperty]
        private bool _blockAttributeHandlesVisible;

        [ObservableProperty]
        private bool _menuCADVisible;

        [ObservableProperty]
        private bool _selectionPreview;

        [ObservableProperty]
        private bool _osnapTracking;

        [ObservableProperty]
        private ObservableCollection<UserCommand> _userOrders;

        [ObservableProperty]
        private bool _newUserOrderEnabled;

        /// <summary>
        /// -1 means no entry is selected; each change runs OnSelectedUserOrderIndexChanged and
        /// re-evaluates whether Up and Down can execute.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(UpUserOrderCommand))]
        [NotifyCanExecuteChangedFor(nameof(DownUserOrderCommand))]
        private int _selectedUserOrderIndex = -1;

        /// <summary>
        /// Edit buffer for the selected entry's title; SaveUserOrder is enabled only while it and
        /// UserOrder are both non-empty.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(SaveUserOrderCommand))]
        private string _userOrderTitle;

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(SaveUserOrderCommand))]
        private string _userOrder;

        /// <summary>
        /// Gibt an, ob eine gültige me-Lizenz vorhanden ist
        /// </summary>
        public bool Licensed => App.Current.MachineSettings.Licensed;

        /// <summary>
        /// Sprachmanager
        /// </summary>
        public ObmenoLanguageManager ObmenoLanguage { get; }

        /// <summary>
        /// Liste aller verfügbaren Sprachen (ViewModel)
        /// </summary>
        public FlagsVM FlagsVm { get; }

        /// <summary>
        /// Name der Datei des Planes bzw. "unbenannt"
        /// </summary>
        public string FileName { get; }

        /// <summary>
        /// Name des Verzeichnisses, in welchem sich der aktuelle Plan befindet bzw. "unbenannt"
        /// </summary>
        public string DirPath { get; }

        /// <summary>
        /// Dateiversion bzw. "unbenannt"
        /// </summary>
        public string FileVersion { get; }

        /// <summary>
        /// Version des 3D-Planmanagers
        /// </summary>
        public string ProgramVersion { get; }

        /// <summary>
        /// Only FlagsVM in English and an empty list are set up here; _vdContainer and
        /// ObmenoLanguage stay unset, so Save and the file details need the other constructor.
        /// </summary>
        public SettingsVM()
        {
            FlagsVm = new FlagsVM(Language.English);
            _userOrders = new ObservableCollection<UserCommand>();
            _selectedUserOrderIndex = -1;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public SettingsVM(IVdContainer vdContainer)
        {
            _vdContainer = vdContainer;

            ObmenoLanguage = App.Current.LanguageManager;

            // Values are copied into backing fields, so edits in the dialog stay local until Save
            // compares and writes them.
            _helpModeEnabled = App.Current.Settings.HelpModeEnabled;
            _touchModeEnabled = App.Current.Settings.TouchModeEnabled;
            _actualTheme = App.Current.Settings.Theme;
            FlagsVm = new FlagsVM(App.Current.Settings.Language);
            _autoSaveInterval = App.Current.Settings.AutoSaveInterval;
            _autoSaveFilesAge = App.Current.Settings.AutoSaveFilesAge;
            // Line weight and block attribute handles are read from the container, not from
            // App.Current.Settings.
            _lineWeightOn = _vdContainer.LineWeightDisplay;
            _blockAttributeHandlesVisible = _vdContainer.BlockAttributeHandlesVisible;
            // When licensed, the stored MenuCAD value is used; otherwise the expression yields
            // Licensed itself, which is false, so the menu starts hidden.
            _menuCADVisible = App.Current.MachineSettings.Licensed ? App.Current.Settings.MenuCAD : App.Current.MachineSettings.Licensed;
            _selectionPreview = App.Current.Settings.SelectionPreview;
            _osnapTracking = App.Current.Settings.OsnapTracking;

            // An empty or null FilePath makes FileName and DirPath fall back to language text 404.
            FileName = !string.IsNullOrEmpty(_vdContainer.FilePath) ? Path.GetFileName(_vdContainer.FilePath) : ObmenoLanguage.GetText(404);
            DirPath = !string.IsNullOrEmpty(_vdContainer.FilePath) ? Path.GetDirectoryName(_vdContainer.FilePath) : ObmenoLanguage.GetText(404);
            FileVersion = !string.IsNullOrEmpty(_vdContainer.Version) ? _vdContainer.Version : ObmenoLanguage.GetText(404);
            ProgramVersion = App.Current.Settings.Version;

            // The list is a copy of the entries too; edits stay here until Save writes them back.
            _userOrders = new ObservableCollection<UserCommand>(App.Current.Settings.UserCommands.Select(x => new UserCommand(x.Title, x.Order)));
            // InitUserOrders writes backing fields directly, so no change notifications or
            // OnSelectedUserOrderIndexChanged run during construction.
            InitUserOrders();
        }

        [RelayCommand]
        private void Licence()
        {
            // The license dialog gets the app language mapped through Tools.GetAldenorLanguage and
            // opens modally, centred over the main window.
            Window window = new LizenzOverview_View(Tools.GetAldenorLanguage(App.Current.Settings.Language))
            {
                Owner = App.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            window.ShowDialog();
        }

        [RelayCommand]
        private void ReleaseNotes()
        {
            new ReleaseNotes().ShowDialog();
        }

        [RelayCommand(CanExecute = nameof(CanUpUserOrder))]
        private void UpUserOrder()
        {
            // CanUpUserOrder guarantees an index of at least 1, so the target index is never
            // negative.
            UserOrders.Move(SelectedUserOrderIndex, SelectedUserOrderIndex - 1);
        }

        private bool CanUpUserOrder()
        {
            // Example: with 3 entries, index 0 gives false and index 2 gives true.
            return UserOrders.Count > 1 && SelectedUserOrderIndex > 0;
        }

        [RelayCommand(CanExecute = nameof(CanDownUserOrder))]
        private void DownUserOrder()
        {
            UserOrders.Move(SelectedUserOrderIndex, SelectedUserOrderIndex + 1);
        }

        private bool CanDownUserOrder()
        {
            // Both -1 (no selection) and the last index are excluded; with 3 entries, index 2
            // gives false and index 1 gives true.
            return UserOrders.Count > 1 && SelectedUserOrderIndex != UserOrders.Count - 1 && SelectedUserOrderIndex != -1;
        }

        [RelayCommand]
        private void AddUserOrder()
        {
            // Setting SelectedUserOrderIndex to the new last entry runs the change handler, which
            // loads "New Command" and "Line" into the edit buffers.
            UserOrders.Add(new UserCommand("New Command", "Line"));
            NewUserOrderEnabled = true;
            SelectedUserOrderIndex = UserOrders.Count - 1;

            // DeleteUserOrder's availability depends on Count and has no attribute link to the
            // index, so it is refreshed explicitly here.
            UpUserOrderCommand.NotifyCanExecuteChanged();
            DownUserOrderCommand.NotifyCanExecuteChanged();
            DeleteUserOrderCommand.NotifyCanExecuteChanged();
        }

        [RelayCommand(CanExecute = nameof(CanDeleteUserOrder))]
        private void DeleteUserOrder()
        {
            // The new selection is computed before removal: the entry above the removed one, or 0
            // when the first was removed. For example, removing index 2 of 4 selects 1, and
            // removing index 0 of 3 keeps 0.
            int index = SelectedUserOrderIndex == 0 ? 0 : SelectedUserOrderIndex - 1;
            UserOrders.RemoveAt(SelectedUserOrderIndex);

            // Once the list is empty, -1 makes the change handler clear both edit buffers.
            if (UserOrders.Count == 0)
            {
                SelectedUserOrderIndex = -1;
                NewUserOrderEnabled = false;
            }
            else
            {
                SelectedUserOrderIndex = index;
            }

            UpUserOrderCommand.NotifyCanExecuteChanged();
            DownUserOrderCommand.NotifyCanExecuteChanged();
            DeleteUserOrderCommand.NotifyCanExecuteChanged();
        }

        private bool CanDeleteUserOrder()
        {
            return UserOrders.Count > 0;
        }

        [RelayCommand(CanExecute = nameof(CanSaveUserOrder))]
        private void SaveUserOrder()
        {
            // Writes the buffers into the selected entry, a copy made in the constructor, so
            // App.Current.Settings is untouched until Save.
            UserOrders[SelectedUserOrderIndex].Title = UserOrderTitle;
            UserOrders[SelectedUserOrderIndex].Order = UserOrder;

            // Swaps in a new collection holding the same entries and raises PropertyChanged for
            // UserOrders, so bound views pick up the edited Title and Order.
            SetProperty(ref _userOrders, new ObservableCollection<UserCommand>(UserOrders), nameof(UserOrders));
        }

        private bool CanSaveUserOrder()
        {
            return !string.IsNullOrEmpty(UserOrderTitle) && !string.IsNullOrEmpty(UserOrder);
        }

        [RelayCommand]
        private void Save()
        {
            // Each block below compares against the current stored value and writes or applies
            // only when it differs.
            if (HelpModeEnabled != App.Current.Settings.HelpModeEnabled)
            {
                App.Current.Settings.HelpModeEnabled = HelpModeEnabled;
            }

            if (TouchModeEnabled != App.Current.Settings.TouchModeEnabled)
            {
                App.Current.Settings.TouchModeEnabled = TouchModeEnabled;
            }

            // ChangeTheme runs before the colours are read, so GetColorFromResources returns the
            // new theme's colours for the container; other listeners learn of the change through
            // ThemeChangedMessage.
            if (ActualTheme != App.Current.Settings.Theme)
            {
                App.Current.Settings.Theme = ActualTheme;
                App.Current.ChangeTheme(ActualTheme);
                _vdContainer.SetColors(App.Current.GetColorFromResources("ControlLightColor"), App.Current.GetColorFromResources("ForegroundColor"), App.Current.GetColorFromResources("CursorColor"), App.Current.GetColorFromResources("OsnapColor")); // beim Theme wechsel die Farben der Grafik wegen Osnap neu setzen 
                _vdContainer.ApplyVisualSettings(LineWeightOn);
                WeakReferenceMessenger.Default.Send(new ThemeChangedMessage(ActualTheme));
            }

            // The language is set in three places: the stored setting, the static language manager
            // and the UI culture derived via Tools.GetWindowsLanguage.
            if (FlagsVm.ActualLanguage != App.Current.Settings.Language)
            {
                App.Current.Settings.Language = FlagsVm.ActualLanguage;
                ObmenoLanguageManager.CurrentLanguage = FlagsVm.ActualLanguage;
                CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo(Tools.GetWindowsLanguage(FlagsVm.ActualLanguage));
            }

            // ChangeInterval passes the new value to the running auto-save.
            if (AutoSaveInterval != App.Current.Settings.AutoSaveInterval)
            {
                App.Current.Settings.AutoSaveInterval = AutoSaveInterval;
                App.Current.AutoSave.ChangeInterval(AutoSaveInterval);
            }

            if (AutoSaveFilesAge != App.Current.Settings.AutoSaveFilesAge)
            {
                App.Current.Settings.AutoSaveFilesAge = AutoSaveFilesAge;
            }

            // Line weight display is held by the container only and is not written to
            // App.Current.Settings.
            if (LineWeightOn != _vdContainer.LineWeightDisplay)
            {
                _vdContainer.LineWeightDisplay = LineWeightOn;
            }

            if (BlockAttributeHandlesVisible != _vdContainer.BlockAttributeHandlesVisible)
            {
                _vdContainer.BlockAttributeHandlesVisible = BlockAttributeHandlesVisible;
            }

            // Listeners get MenuCADChangedMessage with the new visibility.
            if (MenuCADVisible != App.Current.Settings.MenuCAD)
            {
                App.Current.Settings.MenuCAD = MenuCADVisible;
                WeakReferenceMessenger.Default.Send(new MenuCADChangedMessage(MenuCADVisible));
            }

            // Selection preview and osnap tracking are stored in the settings and also pushed to
            // the container.
            if (SelectionPreview != App.Current.Settings.SelectionPreview)
            {
                App.Current.Settings.SelectionPreview = SelectionPreview;
                _vdContainer.SelectionPreview = SelectionPreview;
            }

            if (OsnapTracking != App.Current.Settings.OsnapTracking)
            {
                App.Current.Settings.OsnapTracking = OsnapTracking;
                _vdContainer.OsnapTracking = OsnapTracking;
            }

            if (LineWeightOn != _vdContainer.LineWeightDisplay)
            {
                _vdContainer.LineWeightDisplay = LineWeightOn;
            }

            // ObservableCollection does not override Equals, so this compares references;
            // UserOrders is always a separate instance, so this block runs on every Save.
            if (!UserOrders.Equals(App.Current.Settings.UserCommands))
            {
                // After clearing, the settings list holds the same UserCommand instances as this
                // view model, not copies.
                App.Current.Settings.UserCommands.Clear();

                foreach (var order in UserOrders)
                {
                    App.Current.Settings.UserCommands.Add(order);
                }
                
                // The message carries whether any user commands remain.
                WeakReferenceMessenger.Default.Send(new UserOrdersVisibleChangedMessage(App.Current.Settings.UserCommands.Count > 0));
            }
        }

        /// <summary>
        /// Selects the first entry and fills the edit buffers from it when the list is not empty.
        /// </summary>
        private void InitUserOrders()
        {
            if (_userOrders.Count > 0)
            {
                _newUserOrderEnabled = true;
                _selectedUserOrderIndex = 0;
                _userOrderTitle = _userOrders[_selectedUserOrderIndex].Title;
                _userOrder = _userOrders[_selectedUserOrderIndex].Order;
            }
        }

        /// <summary>
        /// Generated hook that runs when the property changes; setting the buffers also
        /// re-evaluates whether SaveUserOrder can execute.
        /// </summary>
        partial void OnSelectedUserOrderIndexChanged(int value)
        {
            if (value > -1)
            {
                UserOrderTitle = UserOrders[value].Title;
                UserOrder = UserOrders[value].Order;
            }
            else
            {
                // With no selection, empty buffers keep SaveUserOrder disabled.
                UserOrderTitle = string.Empty;
                UserOrder = string.Empty;
            }
        }
    }
}
