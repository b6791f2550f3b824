using CommunityToolkit.Mvvm.ComponentModel;
using OBMENO_LanguageManager;

namespace OBMENO_Flags.ViewModel
{
    /// <summary>
    /// View model of the language picker (one flag per language): the language chosen in it.
    /// </summary>
    public class FlagsVM : ObservableObject
    {
        private Language _actualLanguage;

        public FlagsVM(Language language)
        {
            _actualLanguage = language;
        }

        public Language ActualLanguage
        {
            get => _actualLanguage;
            set => SetProperty(ref _actualLanguage, value);
        }
    }
}
