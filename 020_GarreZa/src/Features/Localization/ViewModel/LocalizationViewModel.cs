/*
 * Edits the localization entries of one collection. InitializeAsync takes the collection id from
 * InitData and loads the entries through the localization service. Each DTO is mapped to a table
 * entry with its own copy of the per-language dictionary. The language list is then built with
 * EN_US first, followed by the codes found in those dictionaries. The Localizations, Languages and
 * SelectedLanguage members hold the shared state: adding, deleting, copying and editing languages
 * all change every entry's dictionary in place. Save re-reads the stored collection and writes the
 * entries back as DTOs, and GetData and SetData copy the same state out and back in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Features.Localization.Model;
using GarreZa.Shell.View.Service;


namespace GarreZa.Features.Localization.ViewModel
{
    /// <summary>
    /// InitData supplies the collection id that the load and save calls pass to the service.
    /// </summary>
    internal class LocalizationViewModel : ViewModelInitDataBase<LocalizationCollectionId>
    {
        private readonly ILocalizationService _localizationService;
        private readonly IShellUiService _shellUiService;
        /// <summary>
        /// Assigned only in InitializeAsync, so LoadData and Save use whatever id that call stored.
        /// </summary>
        private LocalizationCollectionId _collectionId;

        private ObservableCollection<LocalizationTableEntry> _localizations = new ObservableCollection<LocalizationTableEntry>();
        public ObservableCollection<LocalizationTableEntry> Localizations
        {
            get => _localizations;
            set
            {
                // Assigning the instance already held raises no change notification.
                if (Equals(_localizations, value)) { return; }
                _localizations = value;
                OnPropertyChanged(nameof(Localizations));
            }
        }
        private ObservableCollection<LanguageCodeIdentifier> _languages = new ObservableCollection<LanguageCodeIdentifier>();

        public ObservableCollection<LanguageCodeIdentifier> Languages
        {
            get => _languages;
            set
            {
                // Same rule as Localizations: only a different collection instance notifies
                // bindings.
                if (Equals(_languages, value)) { return; }
                _languages = value;
                OnPropertyChanged(nameof(Languages));
            }
        }
        /// <summary>
        /// EN_US holds the default text, so the button is hidden while it is selected;
        /// UpdateValueForEntry likewise writes nothing for EN_US.
        /// </summary>
        public bool IsButtonVisible => SelectedLanguage != LanguageCodeIdentifier.EN_US;

        private LanguageCodeIdentifier _selectedLanguage = LanguageCodeIdentifier.EN_US;
        public LanguageCodeIdentifier SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                if (_selectedLanguage == value) { return; }
                _selectedLanguage = value;
                // IsButtonVisible is computed from SelectedLanguage, so its change is raised here
                // as well.
                OnPropertyChanged(nameof(IsButtonVisible));
                OnPropertyChanged(nameof(SelectedLanguage));
            }
        }

        public LocalizationViewModel(ILocalizationService localizationService, IShellUiService shellUiService)
        {
            _localizationService = localizationService;
            _shellUiService = shellUiService;
        }

        public override void Dispose()
        {
        }

        public override void Initialize()
        {
        }
        public async override Task InitializeAsync()
        {
            // Must run before LoadData, which reads _collectionId.
            _collectionId = InitData;
            await LoadData();
        }

        public async Task LoadData()
        {
            // The whole collection is replaced, so the setter notifies bindings; Languages below
            // is cleared and refilled in place instead.
            Localizations = Map(await _localizationService.GetAllEntries(_collectionId));

            Languages.Clear();
            // EN_US is added first, so Languages[0] is EN_US after a load. The remaining codes
            // come from every entry's dictionary keys, with repeats across entries removed in
            // first-seen order. For example, entries keyed {A} and {A, B} give EN_US, A, B.
            Languages.Add(LanguageCodeIdentifier.EN_US);
            var installedLanguages = Localizations.SelectMany(l => l.LcidLocalizationPair.Keys).Distinct();
            foreach (var lang in installedLanguages)
            {
                Languages.Add(lang);
            }
        }

        /// <summary>
        /// Converts service DTOs to table entries. ToDictionary builds a new dictionary, so edits
        /// in the view leave the DTO's dictionary untouched. Value starts as the default text.
        /// </summary>
        private ObservableCollection<LocalizationTableEntry> Map(IEnumerable<LocalizationDto> localizations)
        {
            var viewModelList = new ObservableCollection<LocalizationTableEntry>();
            foreach (var loca in localizations)
            {
                var tableEntry = new LocalizationTableEntry
                {
                    Id = loca.Id,
                    ItemType = MapToResource(loca.ItemTypeId),
                    ItemTypeId = loca.ItemTypeId,
                    RelatedItemId = loca.RelatedItemId,
                    Key = loca.Key,
                    Type = loca.Type,
                    DefaultLocalization = loca.DefaultLocalization,
                    LcidLocalizationPair = loca.LcidLocalizationPair.ToDictionary(
                        entry => entry.Key,
                        entry => entry.Value),
                    Value = loca.DefaultLocalization
                };
                viewModelList.Add(tableEntry);
            }
            return viewModelList;
        }

        /// <summary>
        /// Compares the id with == against each well-known item type in turn and returns the first
        /// matching resource text; an id matching none of them gives an empty string.
        /// </summary>
        private static string MapToResource(LocalizationItemTypeId itemTypeId)
        {
            if (itemTypeId == WellKnownLocalizationItemTypes.PlantInfo)
            {
                return LocalizationResource.PlantInfo;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.System)
            {
                return LocalizationResource.System;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.LicenseInformation)
            {
                return LocalizationResource.LicenseInformation;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.HmiInfo)
            {
                return LocalizationResource.HmiInfo;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.TargetSystemInfo)
            {
                return LocalizationResource.TargetSystemInfo;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.Notes)
            {
                return LocalizationResource.Notes;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.CmzCollection)
            {
                return LocalizationResource.CmzCollection;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.Cmz)
            {
                return LocalizationResource.Cmz;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.ParameterCollection)
            {
                return LocalizationResource.ParameterColllection;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.Parameter)
            {
                return LocalizationResource.Parameter;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.HwZoneInfo)
            {
                return LocalizationResource.HwZoneInfo;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.SequenceInfo)
            {
                return LocalizationResource.SequenceInfo;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.LogicDiagram)
            {
                return LocalizationResource.LogicDiagram;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.DriverInstanceCollection)
            {
                return LocalizationResource.DriverInstanceCollection;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.DriverTemplate)
            {
                return LocalizationResource.DriverTemplate;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.ZoneOperands)
            {
                return LocalizationResource.ZoneOperands;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.Interlocks)
            {
                return LocalizationResource.Interlocks;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.ZoneCollection)
            {
                return LocalizationResource.ZoneCollection;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.StepCollection)
            {
                return LocalizationResource.StepCollection;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.Step)
            {
                return LocalizationResource.Step;
            }
            else if (itemTypeId == WellKnownLocalizationItemTypes.Zone)
            {
                return LocalizationResource.Zone;
            }
            return string.Empty;
        }

        /// <summary>
        /// A language already listed only triggers a warning and changes nothing. Otherwise every
        /// entry gets an empty translation for the new language before it is listed and selected.
        /// </summary>
        public void AddLanguage(LanguageCodeIdentifier language)
        {
            if (Languages.Contains(language))
            {
                _shellUiService.InformUserForWarning(LocalizationResource.LanguageAlreadyExists);
                return;
            }

            foreach (var localization in Localizations)
            {
                localization.LcidLocalizationPair.Add(language, "");
            }
            Languages.Add(language);
            SelectedLanguage = language;
        }

        public async Task Save()
        {
            // The stored collection is read again so that the with-expression below keeps all its
            // fields except DefaultLanguage and Localizations.
            LocalizationCollectionDto collection = await _localizationService.Get(_collectionId);
            var languageCode = collection.DefaultLanguage;

            var localList = new List<LocalizationDto>();
            foreach (var item in Localizations)
            {
                localList.Add(ToDto(item));
            }

            // If the stored default language is no longer listed, for example after DeleteLanguage
            // removed it, EN_US becomes the default.
            if (!Languages.Contains(languageCode))
            {
                languageCode = LanguageCodeIdentifier.EN_US;
            }

            // The record is copied with two members replaced, and Update receives that copy.
            var newCollection = collection with
            {
                DefaultLanguage = languageCode,
                Localizations = localList
            };

            await _localizationService.Update(newCollection);
        }

        /// <summary>
        /// Copies the dictionary again, so the DTO and the table entry do not share it; a null
        /// RelatedItemId becomes the type's default value.
        /// </summary>
        private LocalizationDto ToDto(LocalizationTableEntry item)
        {
            return new LocalizationDto(string.Empty)
            {
                DefaultLocalization = item.DefaultLocalization,
                Id = item.Id,
                ItemTypeId = item.ItemTypeId,
                Type = item.Type,
                Key = item.Key,
                LcidLocalizationPair = item.LcidLocalizationPair.ToDictionary(
                        entry => entry.Key,
                        entry => entry.Value),
                RelatedItemId = item.RelatedItemId ?? default
            };
        }

        /// <summary>
        /// Stores edited text as the translation for the selected language, looking the entry up by
        /// id. With EN_US selected nothing is written, so the default text cannot be changed here.
        /// </summary>
        public void UpdateValueForEntry(string newData, LocalizationId id)
        {
            var entry = Localizations.FirstOrDefault(l => l.Id == id);
            LanguageCodeIdentifier lcid = SelectedLanguage;

            if (lcid != LanguageCodeIdentifier.EN_US)
            {
                entry.LcidLocalizationPair[lcid] = newData;
            }
        }

        /// <summary>
        /// Removes the language's translations from every entry and moves the selection to the
        /// first listed language before the language itself leaves the list.
        /// </summary>
        public void DeleteLanguage(LanguageCodeIdentifier languageCode)
        {
            foreach (var localization in Localizations)
            {
                localization.LcidLocalizationPair.Remove(languageCode);
            }
            SelectedLanguage = Languages[0];
            Languages.Remove(languageCode);
        }

        /// <summary>
        /// Overwrites the given language's translation in every entry with the default text; the
        /// indexer adds the key if it is missing. Value is then set to the same text.
        /// </summary>
        public void CopyDefaultValues(LanguageCodeIdentifier selectedLanguage)
        {
            foreach (var loca in Localizations)
            {
                loca.LcidLocalizationPair[selectedLanguage] = loca.DefaultLocalization;
                loca.Value = loca.LcidLocalizationPair[selectedLanguage];
            }
        }

        /// <summary>
        /// Restores a snapshot. Languages is replaced first so that the selection check runs
        /// against the new list; a selected language not in that list falls back to its first item.
        /// </summary>
        public void SetData(LocalizationViewData data)
        {
            Languages = new ObservableCollection<LanguageCodeIdentifier>(data.Languages);
            if (Languages.Contains(data.SelectedLanguage))
            {
                SelectedLanguage = data.SelectedLanguage;
            }
            else
            {
                SelectedLanguage = Languages[0];
            }
            // Mapping copies each DTO's dictionary, so the snapshot's DTOs stay independent of
            // later edits.
            Localizations = Map(data.Localizations);
        }

        /// <summary>
        /// Returns copies: new lists and, through ToDto, new dictionaries. Later edits in the view
        /// model therefore do not change the returned data.
        /// </summary>
        public LocalizationViewData GetData()
        {
            var data = new LocalizationViewData
            {
                Localizations = new List<LocalizationDto>(),
                Languages = new List<LanguageCodeIdentifier>(Languages)
            };
            data.Languages = new List<LanguageCodeIdentifier>(Languages);
            data.SelectedLanguage = SelectedLanguage;

            foreach (var loca in Localizations)
            {
                data.Localizations.Add(ToDto(loca));
            }
            return data;
        }
    }
}
