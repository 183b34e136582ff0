using System.Collections.ObjectModel;
using Bridelor.Core.BridelorCreatorTypes.HMIPage;
using Newtonsoft.Json;

namespace Bridelor.Core
{
    /// <summary>
    /// Root of a legacy single-file project (.seo): the studio writes it with Newtonsoft.Json
    /// (TypeNameHandling.Auto, PreserveReferencesHandling.Objects) and reads it back the same way.
    /// </summary>
    public partial class BridelorCreatorProjectSettings : BridelorCreatorNotifyBase
    {
        public BridelorCreatorProjectSettings()
        {
            ContactDetails = new BridelorCreatorContactDetails();
            GenerationSettings = new BridelorCreatorGenerationSettings();
        }

        public string ProjectName { get => Get<string>(); set => Set(value); }

        public string ProjectFilePath { get => Get<string>(); set => Set(value); }

        /// <summary>Folder of the project file.</summary>
        [JsonIgnore]
        public string ProjectDirectory => string.IsNullOrEmpty(ProjectFilePath) ? string.Empty : Path.GetDirectoryName(ProjectFilePath) ?? string.Empty;

        public DateTime LastSaved { get => Get<DateTime>(); set => Set(value); }

        /// <summary>Build of the studio that saved the file last.</summary>
        public int StudioBuild { get => Get<int>(); set => Set(value); }

        public bool SampleProject { get => Get<bool>(); set => Set(value); }

        /// <summary>Readme of the project (rich text as stored by the notes editor).</summary>
        public string Notes { get => Get<string>(); set => Set(value); }

        public BridelorCreatorContactDetails ContactDetails { get => Get<BridelorCreatorContactDetails>(); set => Set(value); }

        public BridelorCreatorGenerationSettings GenerationSettings { get => Get<BridelorCreatorGenerationSettings>(); set => Set(value); }

        public ObservableCollection<BridelorCreatorPlant> BridelorCreatorPlants { get; } = new();

        public ObservableCollection<HMIPageItem> HMIPages { get; } = new();

        /// <summary>Languages the HMI texts are kept in.</summary>
        public ObservableCollection<LanguageId> Languages { get; } = new();

        public BridelorCreatorSystemLanguageItems SystemLanguageItems { get; } = new();
    }

    /// <summary>Who the project belongs to; sent along with licence requests.</summary>
    public class BridelorCreatorContactDetails : BridelorCreatorNotifyBase
    {
        public string FirstName { get => Get<string>(); set => Set(value); }
        public string LastName { get => Get<string>(); set => Set(value); }
        public string EmailAddress { get => Get<string>(); set => Set(value); }
        public string TelephoneNumber { get => Get<string>(); set => Set(value); }
        public string Company { get => Get<string>(); set => Set(value); }
        public string Address { get => Get<string>(); set => Set(value); }
        public string Town { get => Get<string>(); set => Set(value); }
        public string PostalCode { get => Get<string>(); set => Set(value); }
        public string Country { get => Get<string>(); set => Set(value); }
    }

    /// <summary>Texts of the HMI's own elements (buttons, labels), one item per key and language.</summary>
    public class BridelorCreatorSystemLanguageItems
    {
        public ObservableCollection<LanguageItem> ListOfSystemItems { get; } = new();

        /// <summary>
        /// Gives every key of the list an English item; a missing one takes the text of the key's first item.
        /// </summary>
        public void InitDefaultLanguage()
        {
            foreach (var group in ListOfSystemItems.GroupBy(item => item.InternalSystemName).ToList())
            {
                if (group.All(item => item.ID != LanguageId.English))
                {
                    var first = group.First();
                    ListOfSystemItems.Add(new LanguageItem { ID = LanguageId.English, InternalSystemName = first.InternalSystemName, PrettyName = first.PrettyName, Text = first.Text });
                }
            }
        }
    }
}
