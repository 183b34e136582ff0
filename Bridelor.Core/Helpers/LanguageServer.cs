/*
 * Keeps per-language text entries on project items. Every Add…LanguageItems entry point funnels
 * into AddItems with the item, the name of its text property as key, a display name and the
 * current text. Init must come first; until then only English entries are made. Repeated calls add
 * no duplicates and only refresh PrettyName and Tag.
 */
namespace Bridelor.Core
{
    /// <summary>
    /// Keeps the HMI texts of the project items in every project language: an item gets one LanguageItem per
    /// language for its text; the English one starts with the item's current text, the others empty.
    /// </summary>
    public static class LanguageServer
    {
        /// <summary>
        /// Shared by every call; each Init replaces it.
        /// </summary>
        private static BridelorCreatorProjectSettings _project;

        /// <summary>Project whose Languages the items are kept in.</summary>
        public static void Init(BridelorCreatorProjectSettings project) => _project = project;

        public static void AddStepLanguageItems(BridelorCreatorSequence sequence, BridelorCreatorStepBase step) =>
            AddItems(step, nameof(step.HmiDisplayText), step.Name, step.HmiDisplayText);

        public static void AddZoneLanguageItems(BridelorCreatorSequence sequence, BridelorCreatorZoneBase zone) =>
            AddItems(zone, nameof(zone.HmiDisplayText), zone.Name, zone.HmiDisplayText);

        public static void AddCMZLanguageItems(BridelorCreatorSequence sequence, BridelorCreatorCMZ cmz) => AddCmzItems(cmz);

        public static void AddParamLanguageItems(BridelorCreatorParameterEditor owner, BridelorCreatorParameter parameter) =>
            AddItems(parameter, nameof(parameter.HmiText), parameter.Name, parameter.HmiText);

        public static void AddTCMZFatalLanguageItems(BridelorCreatorParameterEditor owner, BridelorCreatorCMZ cmz) => AddCmzItems(cmz);

        public static void AddTCMZGateFortressLanguageItems(BridelorCreatorParameterEditor owner, BridelorCreatorCMZ cmz) => AddCmzItems(cmz);

        public static void AddTCMZWarningLanguageItems(BridelorCreatorParameterEditor owner, BridelorCreatorCMZ cmz) => AddCmzItems(cmz);

        /// <summary>
        /// A CMZ without a Name uses its VariableName as the display name.
        /// </summary>
        private static void AddCmzItems(BridelorCreatorCMZ cmz) => AddItems(cmz, nameof(cmz.HmiText), cmz.Name ?? cmz.VariableName, cmz.HmiText);

        private static void AddItems(ILanguageItems owner, string key, string prettyName, string englishText)
        {
            // Copying with ToList keeps the project's Languages unchanged when English is inserted
            // first.
            var languages = _project?.Languages.ToList() ?? new List<LanguageId>();
            if (!languages.Contains(LanguageId.English))
            {
                languages.Insert(0, LanguageId.English);
            }

            foreach (var language in languages)
            {
                // Entries are matched by language and key, so an existing entry keeps its Text. A
                // new step with HmiDisplayText "Fill" gets English "Fill" and "" in every other
                // language.
                var item = owner.LanguageItems.FirstOrDefault(i => i.ID == language && i.InternalSystemName == key);
                if (item == null)
                {
                    item = new LanguageItem { ID = language, InternalSystemName = key, Text = language == LanguageId.English ? englishText : string.Empty };
                    owner.LanguageItems.Add(item);
                }

                // Refreshed on existing entries too, so a renamed item shows its new name.
                item.PrettyName = prettyName;
                item.Tag = owner;
            }
        }
    }
}
