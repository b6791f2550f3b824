/*
 * Lets the user split a set of attributes into available and chosen ones, shown as translated
 * text. The constructor turns both enum lists into display strings and passes them to
 * ChooseAttributesVM. The Ok command maps the chosen strings back to enum values and writes them
 * into the caller's list in place.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MeldaVik.Model;
using MeldaVik.Utilities;
using OBMENO_LanguageManager;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MeldaVik.ViewModel
{
    public partial class ObjectAttributesVM : ObservableObject
    {
        private List<PALManagerEnums.Attributes> _choosedAttributes;
        public ObjectAttributesVM()
        {

        }
        public ObjectAttributesVM(List<PALManagerEnums.Attributes> allAttributes, List<PALManagerEnums.Attributes> choosedAttributes)
        {
            _choosedAttributes = choosedAttributes;

            ObmenoLanguage = App.Current.LanguageManager;
            _allAttributes = allAttributes;
            _choosedAttributes = choosedAttributes;

            // Both Init methods read ObmenoLanguage, _allAttributes and _choosedAttributes, so all
            // three must be assigned before this line.
            AttributesVM = new ChooseAttributesVM(InitAllAttributes(), InitChoosedAttributes());
        }

        public ObmenoLanguageManager ObmenoLanguage { get; }
        public ChooseAttributesVM AttributesVM { get; }

        private List<PALManagerEnums.Attributes> _allAttributes;

        private ObservableCollection<string> InitAllAttributes()
        {
            ObservableCollection<string> newList = new ObservableCollection<string>();
            foreach (PALManagerEnums.Attributes at in _allAttributes)
            {
                // Skips attributes that are already chosen, so each one appears in only one list.
                // For example, all {A, B, C} with chosen {B} gives available [A, C].
                if (!_choosedAttributes.Contains(at))
                {
                    newList.Add(ObmenoLanguage.GetText(Tools.GetTranslationId(at)));
                }
            }
            return newList;
        }
        private ObservableCollection<string> InitChoosedAttributes()
        {
            ObservableCollection<string> newList = new ObservableCollection<string>();
            foreach (PALManagerEnums.Attributes at in _choosedAttributes)
            {
                newList.Add(ObmenoLanguage.GetText(Tools.GetTranslationId(at)));
            }
            return newList;
        }

        [RelayCommand]
        private void Ok()
        {
            var translationDict = Tools.GetTranslationDictionary(ObmenoLanguage, _allAttributes);
            // The caller's list is cleared and refilled rather than replaced, so the caller sees
            // the result through its own reference.
            _choosedAttributes.Clear();
            _choosedAttributes.AddRange(AttributesVM.ChoosedAttributes.Select(x => translationDict[x]));
        }
    }
}
