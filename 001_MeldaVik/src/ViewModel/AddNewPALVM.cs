/*
 * Holds the state for entering a new name: the Loaded command sets IsTextBoxFocused, OkCommand is
 * enabled only while NewPALName is non-empty, and running it sets the flag that NewNameChoosed
 * exposes to the caller.
 */
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace MeldaVik.ViewModel
{
    public partial class AddNewPALVM : ObservableObject
    {
        private bool _newNameChoosed;

        /// <summary>
        /// Each change to this property makes OkCommand re-check CanOk, so the command turns on or
        /// off as the text is edited.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(OkCommand))]
        public string _newPALName;

        [ObservableProperty]
        public bool _isTextBoxFocused;

        public AddNewPALVM()
        { }

        /// <summary>
        /// Only this constructor sets ObmenoLanguage; the parameterless one leaves it null.
        /// </summary>
        public AddNewPALVM(string newPALName)
        {
            _newPALName = newPALName;
            ObmenoLanguage = App.Current.LanguageManager;
        }

        #region Properties

        #region ObmenoLanguage

        public OBMENO_LanguageManager.ObmenoLanguageManager ObmenoLanguage { get; }

        #endregion ObmenoLanguage

		public bool NewNameChoosed => _newNameChoosed;

        #endregion Properties

        #region Methodes

        #region Loaded

        [RelayCommand]
        private void Loaded()
        {
            IsTextBoxFocused = true;
        }

        #endregion Loaded

        #region Ok

        private bool CanOk()
        {
            return !string.IsNullOrEmpty(NewPALName);
        }

        [RelayCommand(CanExecute = nameof(CanOk))]
        private void Ok()
        {
            // Nothing here resets this flag, so after any successful Ok, NewNameChoosed stays
            // true.
            _newNameChoosed = true;
        }

		#endregion Ok

		#endregion Methodes
	}
}
