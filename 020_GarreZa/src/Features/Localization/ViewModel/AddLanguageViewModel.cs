/*
 * Builds the choices for the add-language dialog. Initialize takes the existing languages from
 * InitData, adds None to them, and puts every LanguageCodeIdentifier enum value not already in
 * that list into Languages. SelectedLanguage holds the user's pick, which the caller reads after
 * OK. Both property setters raise a change notification only when the value actually differs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Bridelor.Project.Model.Types;
using Calsavex.Wpf.ViewModel;
using Calsavex.Wpf.View;

namespace GarreZa.Features.Localization.ViewModel
{
    internal class AddLanguageViewModel : ViewModelInitDataBase<List<LanguageCodeIdentifier>>
    {
        private List<LanguageCodeIdentifier> _existingLanguages;

        #region Properties

        private ObservableCollection<LanguageCodeIdentifier> _languages = new ObservableCollection<LanguageCodeIdentifier>();

        public ObservableCollection<LanguageCodeIdentifier> Languages
        {
            get => _languages;
            set
            {
                if (Equals(_languages, value)) return;
                _languages = value;
                OnPropertyChanged();
            }
        }

        private LanguageCodeIdentifier _selectedLanguage;

        public LanguageCodeIdentifier SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                if (_selectedLanguage == value) return;
                _selectedLanguage = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region ViewModelBase overrides

        public override void Dispose()
        {
        }

        public override void Initialize()
        {
            _existingLanguages = InitData;

            // Adding None here keeps it out of the choices; this changes the InitData list itself.
            _existingLanguages.Add(LanguageCodeIdentifier.None);

            var values = Enum.GetValues(typeof(LanguageCodeIdentifier));

            // Example: if the existing list is [Default], then Default and None are skipped and
            // every other enum value is offered, in enum declaration order.
            foreach (LanguageCodeIdentifier value in values)
            {
                if (!_existingLanguages.Contains(value))
                    Languages.Add(value);
            }
        }

        public override Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        #endregion
    }
}
