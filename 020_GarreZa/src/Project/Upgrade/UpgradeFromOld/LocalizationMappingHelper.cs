/*
 * Converts the language items of an old-format project tree into LocalizationEntity records for
 * the new model. Map walks each plant, its hardware zones and their sequences. For every
 * parameter, fault entry, step and zone it pairs each language item with an instance id built from
 * that object's own id, then hands the pairs to MapLocalizations. MapLocalizations merges pairs
 * that share an InternalSystemName into one entity holding one text per language, and also stores
 * the English text as the default. MapLocalizationsWithoutInstanceId handles items with no owning
 * object: GetInstanceId takes their instance id from a fixed table of known names, so those names
 * get the same id on every run and any other name gets a fresh random one.
 */
using Bridelor.Core;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.WellKnownIds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GarreZa.Project.Upgrade.UpgradeFromOld
{
    /// <summary>
    /// Has only static members. The name table and the ids it points to are only read after type
    /// initialization, so calls share no mutable state and each result depends only on the
    /// arguments, apart from the random Guids.
    /// </summary>
    internal class LocalizationMappingHelper
    {
        /// <summary>
        /// Returns every entity for the whole tree in one flat list. The order is each plant's own
        /// parameters and its three fault lists, then each hardware zone with the same four lists,
        /// then each of that zone's sequences with its parameters, CMZ entries, steps and zones.
        /// Keys are merged only inside one object's items, because every object gets its own
        /// MapLocalizations call. So two parameters that both use the key "Speed" yield two
        /// entities, one per owner. An empty collection returns an empty list, and a null one
        /// throws at the foreach.
        /// </summary>
        internal static List<LocalizationEntity> Map(ObservableCollection<BridelorCreatorPlant> bridelorCreatorPlants)
        {
            // Accumulates the results of all levels. Nothing is merged or deduplicated here, so an
            // entity from a plant and one from a zone with the same key both stay.
            var localizationEntities = new List<LocalizationEntity>();
            foreach (var plant in bridelorCreatorPlants)
            {
                // ToList copies each source collection into the List type the private mappers
                // take, so they iterate a snapshot rather than the live collection.
                localizationEntities.AddRange(MapParameterLocalizations(plant.Parameters.ToList()));
                // The fatal, gate fortress and warning lists all go through the same CMZ mapper.
                // Their entities therefore all get the Cmz item type, and nothing records which
                // list they came from.
                localizationEntities.AddRange(MapCmzLocalizations(plant.TcmzFatalFaults.ToList()));
                localizationEntities.AddRange(MapCmzLocalizations(plant.TcmzGateFortressFaults.ToList()));
                localizationEntities.AddRange(MapCmzLocalizations(plant.TcmzWarningFaults.ToList()));

                // A hardware zone carries the same four lists as its plant and is mapped the same
                // way.
                foreach (var hwZone in plant.HwZones)
                {
                    localizationEntities.AddRange(MapParameterLocalizations(hwZone.Parameters.ToList()));
                    localizationEntities.AddRange(MapCmzLocalizations(hwZone.TcmzFatalFaults.ToList()));
                    localizationEntities.AddRange(MapCmzLocalizations(hwZone.TcmzGateFortressFaults.ToList()));
                    localizationEntities.AddRange(MapCmzLocalizations(hwZone.TcmzWarningFaults.ToList()));

                    // Unlike plants and zones, a sequence has a single CMZ list instead of three
                    // fault lists, plus its own steps and zones.
                    foreach (var sequence in hwZone.Sequences)
                    {
                        localizationEntities.AddRange(MapParameterLocalizations(sequence.Parameters.ToList()));
                        localizationEntities.AddRange(MapCmzLocalizations(sequence.CMZ.ToList()));
                        localizationEntities.AddRange(MapStepLocalizations(sequence.Steps.ToList()));
                        localizationEntities.AddRange(MapZoneLocalizations(sequence.Zones.ToList()));                        
                    }
                }
            }
            // The list holds the entities in the walk order described above, each group in the
            // order its mapper returned it.
            return localizationEntities;
        }

        /// <summary>
        /// Uses each zone's ID as the related item id of every entity made from that zone's
        /// language items, typed as Zone. The zone's items are merged by key on their own, never
        /// together with another zone's.
        /// </summary>
        private static IEnumerable<LocalizationEntity> MapZoneLocalizations(List<BridelorCreatorZoneBase> bridelorCreatorZoneBases)
        {
            var localizationEntities = new List<LocalizationEntity>();
            // One MapLocalizations call per zone keeps the keys of different zones apart. Merging
            // the whole list in one call would give all zones' texts to the first zone that used a
            // key.
            foreach (var zoneBase in bridelorCreatorZoneBases)
            {
                // The id comes from the zone's ID property, whereas steps use UniqueID and CMZ
                // entries use Guid.
                var zoneId = new LocalizationItemInstanceId(zoneBase.ID);
                localizationEntities.AddRange(MapLocalizations(CreateRelations(zoneId, zoneBase.LanguageItems.ToList()), WellKnownLocalizationItemTypes.Zone));
            }
            return localizationEntities;
        }

        /// <summary>
        /// Follows the same pattern as the zone mapper, but the owner id is taken from UniqueID and
        /// the entities are typed as Step.
        /// </summary>
        private static IEnumerable<LocalizationEntity> MapStepLocalizations(List<BridelorCreatorStepBase> bridelorCreatorStepBases)
        {
            var localizationEntities = new List<LocalizationEntity>();
            foreach (var stepBase in bridelorCreatorStepBases)
            {
                // UniqueID, not another identifier on the step, becomes the RelatedItemId, so the
                // new model links these texts to that value.
                var stepId = new LocalizationItemInstanceId(stepBase.UniqueID);
                localizationEntities.AddRange(MapLocalizations(CreateRelations(stepId, stepBase.LanguageItems.ToList()), WellKnownLocalizationItemTypes.Step));
            }
            return localizationEntities;
        }

        /// <summary>
        /// Maps one flat list of CMZ entries. It is called for the three plant-level and three
        /// zone-level fault lists and for each sequence's CMZ list, and always assigns the Cmz item
        /// type.
        /// </summary>
        private static IEnumerable<LocalizationEntity> MapCmzLocalizations(List<BridelorCreatorCMZ> cmzs)
        {
            var localizationEntities = new List<LocalizationEntity>();
            foreach (var cmz in cmzs)
            {
                // The entry's Guid becomes its instance id. Two entries with the same Guid still
                // get separate entities, since each entry is merged in its own call.
                var cmzId = new LocalizationItemInstanceId(cmz.Guid);
                localizationEntities.AddRange(MapLocalizations(CreateRelations(cmzId, cmz.LanguageItems.ToList()), WellKnownLocalizationItemTypes.Cmz));
            }
            return localizationEntities;
        }

        /// <summary>
        /// Maps the parameter lists of plants, hardware zones and sequences alike. The ID property
        /// is the owner id and Parameter is the item type.
        /// </summary>
        private static IEnumerable<LocalizationEntity> MapParameterLocalizations(List<BridelorCreatorParameter> parameters)
        {
            var localizationEntities = new List<LocalizationEntity>();
            foreach (var parameter in parameters)
            {
                // The same ID reaching this method from two levels of the tree produces two
                // independent sets of entities pointing at the same related item.
                var parameterId = new LocalizationItemInstanceId(parameter.ID);
                localizationEntities.AddRange(MapLocalizations(CreateRelations(parameterId, parameter.LanguageItems.ToList()), WellKnownLocalizationItemTypes.Parameter));
            }
            return localizationEntities;
        }

        /// <summary>
        /// Attaches the same owner id to every language item, in input order, giving the tuple
        /// shape MapLocalizations expects. An empty item list gives an empty result, and
        /// MapLocalizations then returns no entities for that owner.
        /// </summary>
        private static List<(LocalizationItemInstanceId relatedItemId, LanguageItem languageItem)> CreateRelations(LocalizationItemInstanceId relatedItemId, List<LanguageItem> languageItems)
        {
            var relations = new List<(LocalizationItemInstanceId relatedItemId, LanguageItem languageItem)>();
            foreach (var item in languageItems)
            {
                relations.Add((relatedItemId, item));
            }
            return relations;
        }

        /// <summary>
        /// Used for language items that belong to no object in the tree. Each item's instance id
        /// comes from its own name. For example, an English item and a second-language item both
        /// named "m_btExit" both get SysbtExit and merge into one entity with two texts. Two items
        /// with an unknown name each get a different random id from GetInstanceId. The merge then
        /// keeps only the first one's id, because the entity is built from the first pair with that
        /// key.
        /// </summary>
        internal static List<LocalizationEntity> MapLocalizationsWithoutInstanceId(List<LanguageItem> languageItems, LocalizationItemTypeId localizationItemType)
        {
            var localizations = new List<(LocalizationItemInstanceId relatedItemId, LanguageItem languageItem)>();
            foreach (var languageItem in languageItems)
            {
                // GetInstanceId is called once per item, not once per name, which is why an
                // unknown name that appears in several languages yields several random ids before
                // the merge.
                var instanceId = GetInstanceId(languageItem.InternalSystemName);
                localizations.Add((instanceId, languageItem));
            }

            // The caller's item type applies to every entity produced, whether its name was found
            // in the table or not.
            return MapLocalizations(localizations, localizationItemType);
        }

        /// <summary>
        /// Groups the pairs by InternalSystemName and returns one entity per distinct name. For
        /// example, (P, key "Speed", English, "Speed") and (P, key "Speed", language L, "Tempo")
        /// become a single entity. It has Key "Speed", RelatedItemId P, DefaultLocalization
        /// "Speed", and two language entries. The same item type is given to every entity. An empty
        /// input returns an empty list.
        /// </summary>
        internal static List<LocalizationEntity> MapLocalizations(List<(LocalizationItemInstanceId relatedItemId, LanguageItem languageItem)> languageItems, LocalizationItemTypeId localizationItemType)
        {
            // Keyed by InternalSystemName with the default comparer, so matching is ordinal and
            // case-sensitive: "Exit" and "exit" become two entities. A null name makes ContainsKey
            // throw ArgumentNullException.
            var localizations = new Dictionary<string, LocalizationEntity>();
            foreach (var localizationInfo in languageItems)
            {
                // Only the first pair seen for a name creates the entity. All later pairs with
                // that name are folded into it below.
                if (!localizations.ContainsKey(localizationInfo.languageItem.InternalSystemName))
                {
                    // Find if we already have this localization

                    // If not, create a new one
                    var localization = new LocalizationEntity();
                    // A new random Guid per entity per call, so mapping the same input twice gives
                    // different LocalizationIds for identical texts.
                    localization.Id = new LocalizationId(Guid.NewGuid());
                    localization.ItemTypeId = localizationItemType;
                    // Taken from the first pair with this key only. A later pair with the same key
                    // but another owner id adds its text to this entity without changing
                    // RelatedItemId.
                    localization.RelatedItemId = localizationInfo.relatedItemId;
                    localization.Key = localizationInfo.languageItem.InternalSystemName;
                    // Each entity gets its own dictionary, so texts of different keys never share
                    // storage.
                    localization.LcidLocalizationPair = new Dictionary<Bridelor.Project.Model.Types.LanguageCodeIdentifier, string>();
                    localizations.Add(localizationInfo.languageItem.InternalSystemName, localization);
                }

                // The lookup always succeeds, since the block above inserted the key if it was
                // missing.
                var localizationEntity = localizations[localizationInfo.languageItem.InternalSystemName];                

                // Only English text becomes the default. If a key has no English item,
                // DefaultLocalization is not assigned here and keeps whatever value
                // LocalizationEntity starts with.
                if (localizationInfo.languageItem.ID == LanguageId.English)
                {
                    localizationEntity.DefaultLocalization = localizationInfo.languageItem.Text;
                }

                // Dictionary.Add throws ArgumentException if this key already has a text for the
                // same language. Two English items named "Speed" in one call therefore end the
                // whole call with an exception, and no list is returned. The language item's ID is
                // cast to the language code type used as the dictionary key.
                localizationEntity.LcidLocalizationPair.Add((Bridelor.Project.Model.Types.LanguageCodeIdentifier)localizationInfo.languageItem.ID, localizationInfo.languageItem.Text);

                
            }

            // The count of entities equals the number of distinct names seen in this call, not the
            // number of pairs passed in.
            return localizations.Values.ToList();
        }

        /// <summary>
        /// A name in the table always returns the same stored instance, so that name keeps a stable
        /// id across calls and upgrade runs. Any other name gets a new random id on every call, so
        /// asking twice for "Foo" gives two different ids. A null name throws ArgumentNullException
        /// from ContainsKey.
        /// </summary>
        public static LocalizationItemInstanceId GetInstanceId(string internalSystemName)
        {
            if (_knownItems.ContainsKey(internalSystemName))
            {
                // Returns the shared static instance itself rather than a new one built from the
                // same Guid.
                return _knownItems[internalSystemName];
            }
            // Unknown names are not added to the table, so nothing here remembers the id handed
            // out.
            return new LocalizationItemInstanceId(Guid.NewGuid());
        }

        /// <summary>
        /// Fixed instance ids for the names listed in _knownItems. These properties must stay
        /// declared above _knownItems: static initializers run in textual order, and the table
        /// reads these properties while it is being built, so moving it above them would make it
        /// read them before they are assigned.
        /// </summary>
        internal static LocalizationItemInstanceId SysbtExit { get; } = new LocalizationItemInstanceId(Guid.Parse("bdbebd27-d6b1-4636-9d16-dce5a9a12c93"));
        internal static LocalizationItemInstanceId SysvbGlobalReset { get; } = new LocalizationItemInstanceId(Guid.Parse("b4220e08-de8e-4f69-b7ad-6c28a53929db"));
        internal static LocalizationItemInstanceId SysvbGlobalAutoRelease { get; } = new LocalizationItemInstanceId(Guid.Parse("61637a17-7b2e-4fae-9131-b5e13117fffb"));
        internal static LocalizationItemInstanceId SysvbGlobalSeqReset { get; } = new LocalizationItemInstanceId(Guid.Parse("16daaf14-97fe-445c-8c76-17137927ccbf"));
        internal static LocalizationItemInstanceId SyslabelFeatures { get; } = new LocalizationItemInstanceId(Guid.Parse("4f4d185f-68c6-48c2-9eb1-3e7b3d20b0f2"));
        internal static LocalizationItemInstanceId SysbtSetValueSnapshots { get; } = new LocalizationItemInstanceId(Guid.Parse("67599c3d-40c4-4702-a2d6-79d463b59cf9"));
        internal static LocalizationItemInstanceId SysbtTakeScreenshot { get; } = new LocalizationItemInstanceId(Guid.Parse("24b65472-a89a-4125-a32c-0a7cbf173ac8"));
        internal static LocalizationItemInstanceId SyslabelSettings { get; } = new LocalizationItemInstanceId(Guid.Parse("2b810d6a-c81a-42ad-9d7b-56f554903b59"));
        internal static LocalizationItemInstanceId SysbtSwitchFullScreen { get; } = new LocalizationItemInstanceId(Guid.Parse("402491f0-907e-4485-8ac9-c885d162cad9"));
        internal static LocalizationItemInstanceId SysbtMinimizeApp { get; } = new LocalizationItemInstanceId(Guid.Parse("45fc182b-8c91-4fb9-a0f7-541f1adae39f"));
        internal static LocalizationItemInstanceId SyslabelHWZones { get; } = new LocalizationItemInstanceId(Guid.Parse("ec10347c-7a99-46c6-aa4d-5146ac8df115"));
        internal static LocalizationItemInstanceId SyslblLoadingStatus { get; } = new LocalizationItemInstanceId(Guid.Parse("533de3ab-1ea5-4742-810c-cd7cde81ba4f"));
        /// <summary>
        /// Each property appears in the table under exactly one name, and its Guid is parsed once,
        /// when the type is initialized.
        /// </summary>
        internal static LocalizationItemInstanceId SysVarButtonLampTest { get; } = new LocalizationItemInstanceId(Guid.Parse("33b9831a-dbee-4ad9-90ba-36af8876e673"));
        internal static LocalizationItemInstanceId SysSeqAutoRelease { get; } = new LocalizationItemInstanceId(Guid.Parse("ec6ba625-8bd6-4d29-915f-1afe275cb0d3"));
        internal static LocalizationItemInstanceId SysvbStepSingleStepOn { get; } = new LocalizationItemInstanceId(Guid.Parse("2745d781-0e74-4a3b-b397-c96faf8eb30e"));
        internal static LocalizationItemInstanceId SysvbStepSingle { get; } = new LocalizationItemInstanceId(Guid.Parse("fd4ebdba-10b9-4d08-b273-15548f9ea12d"));
        internal static LocalizationItemInstanceId SysvbStepReset { get; } = new LocalizationItemInstanceId(Guid.Parse("5039f4a2-fa0a-4de5-8657-dcdd20eb8462"));
        internal static LocalizationItemInstanceId SysvbStepIncrement { get; } = new LocalizationItemInstanceId(Guid.Parse("e2a8ea93-dd1a-4d1b-9304-df95196b8bfe"));
        internal static LocalizationItemInstanceId SysvbStepDecrement { get; } = new LocalizationItemInstanceId(Guid.Parse("070b84f6-610f-4527-a8ce-f862d0ac7c4c"));
        internal static LocalizationItemInstanceId SysvbStepNextValid { get; } = new LocalizationItemInstanceId(Guid.Parse("1ff13705-78d2-431c-91dd-6c3cae6a6cf1"));
        internal static LocalizationItemInstanceId SyslblSeqPreviousStep { get; } = new LocalizationItemInstanceId(Guid.Parse("faf1a9d5-32cf-417f-8948-7338d438d8d8"));
        internal static LocalizationItemInstanceId SyslblSeqActualStep { get; } = new LocalizationItemInstanceId(Guid.Parse("57679777-0f60-46a2-8f1b-02f77795b5f8"));
        internal static LocalizationItemInstanceId SyslblSeqNextStep { get; } = new LocalizationItemInstanceId(Guid.Parse("f72a96f8-a4b3-48c7-a3e0-0cfdd2702bd1"));
        internal static LocalizationItemInstanceId SyslblSeqWaitingFor { get; } = new LocalizationItemInstanceId(Guid.Parse("36d77f54-a957-4ce3-9cb1-f556432153dc"));
        internal static LocalizationItemInstanceId SyslblSeqPreviousStepText { get; } = new LocalizationItemInstanceId(Guid.Parse("22f4564e-5d33-4a4a-acf5-751131c01498"));
        internal static LocalizationItemInstanceId SyslblSeqActualStepText { get; } = new LocalizationItemInstanceId(Guid.Parse("cb5b0881-45d5-4d53-936b-fb875f66cca6"));
        internal static LocalizationItemInstanceId SyslblSeqNextStepText { get; } = new LocalizationItemInstanceId(Guid.Parse("d8b38722-41d0-4146-b2b4-437a1fce0795"));
        internal static LocalizationItemInstanceId SyslblSeqWaitingForText { get; } = new LocalizationItemInstanceId(Guid.Parse("5435d47c-5cbf-4202-868c-5aa5f1fcceac"));
        internal static LocalizationItemInstanceId SyslblManualAutoMode { get; } = new LocalizationItemInstanceId(Guid.Parse("9f7dff5c-c856-480a-84a1-23f1990090aa"));
        internal static LocalizationItemInstanceId SyslblHwZoneControls { get; } = new LocalizationItemInstanceId(Guid.Parse("c4188e88-8c8c-4aeb-a555-441c270a1c12"));
        internal static LocalizationItemInstanceId SyslblEOCMode { get; } = new LocalizationItemInstanceId(Guid.Parse("22423228-fdd6-4e4b-ace1-1e5f1dee73e4"));
        internal static LocalizationItemInstanceId SysvbEocMode { get; } = new LocalizationItemInstanceId(Guid.Parse("b33c6823-bbf1-44d7-8211-ab9ac6c30499"));
        internal static LocalizationItemInstanceId SyslblSafetyFunctionMode { get; } = new LocalizationItemInstanceId(Guid.Parse("995893e2-b898-411b-81f6-ad6e8c0699ba"));
        internal static LocalizationItemInstanceId SyslblAutomaticLamp { get; } = new LocalizationItemInstanceId(Guid.Parse("9a252b3c-91fa-47b7-9d2a-3433a6d69840"));
        internal static LocalizationItemInstanceId SyslblSafetyGateLamp { get; } = new LocalizationItemInstanceId(Guid.Parse("e0738b8d-6cf2-40ca-adca-8d9d8f0f4bd6"));
        internal static LocalizationItemInstanceId SyslblEmergencyStopLamp { get; } = new LocalizationItemInstanceId(Guid.Parse("a5a62977-cd96-4396-bb77-17fdbcab1c98"));
        internal static LocalizationItemInstanceId SyslblEOCReachedLamp { get; } = new LocalizationItemInstanceId(Guid.Parse("202dfc44-e961-45c4-8f23-d629fbd28c72"));
        internal static LocalizationItemInstanceId SyslblHwZoneParameters { get; } = new LocalizationItemInstanceId(Guid.Parse("a3984cfd-9174-4da0-92af-a4d0c8eeb792"));
        internal static LocalizationItemInstanceId SysbtOverview { get; } = new LocalizationItemInstanceId(Guid.Parse("9c6dda96-bf51-4f35-b639-f20dd03f0fb2"));
        internal static LocalizationItemInstanceId SyslblAllSeqReadyToStart { get; } = new LocalizationItemInstanceId(Guid.Parse("5cd7d04d-6026-45ae-be59-dfdaed1006e9"));
        internal static LocalizationItemInstanceId SyslblAnySeqReadyToStart { get; } = new LocalizationItemInstanceId(Guid.Parse("97d90377-9418-407e-8892-314ffb9f6ec3"));
        internal static LocalizationItemInstanceId SyslblSeqParameters { get; } = new LocalizationItemInstanceId(Guid.Parse("a8d432b3-5bd6-42d0-b99a-7a6622bc3385"));
        internal static LocalizationItemInstanceId SyslblSeqManualControls { get; } = new LocalizationItemInstanceId(Guid.Parse("35857c9c-bed2-47be-a7ad-8fd957f457ec"));
        internal static LocalizationItemInstanceId SyslblSeqStepTimeMonitoring { get; } = new LocalizationItemInstanceId(Guid.Parse("9eb3729a-3f98-415b-92df-67adf9d444df"));
        internal static LocalizationItemInstanceId SyslblSeqDiagnose { get; } = new LocalizationItemInstanceId(Guid.Parse("fa8d79fc-b532-4699-b440-0038371413cb"));
        internal static LocalizationItemInstanceId SyslblSeqDriver { get; } = new LocalizationItemInstanceId(Guid.Parse("3c7ad8b0-00a7-476e-a140-a5d3b77339d5"));
        internal static LocalizationItemInstanceId SyslblGlobalParameters { get; } = new LocalizationItemInstanceId(Guid.Parse("bac4666b-2be0-460f-8189-17ef6e48cda8"));
        internal static LocalizationItemInstanceId SyslblBackToManualConrols { get; } = new LocalizationItemInstanceId(Guid.Parse("8c2e7862-da96-4eb9-a5f4-3b108f6c789d"));
        internal static LocalizationItemInstanceId SyslblSubPanelParameters { get; } = new LocalizationItemInstanceId(Guid.Parse("07e53466-9c13-4c2b-af0f-a46949d8b40b"));
        internal static LocalizationItemInstanceId SyslblActStep { get; } = new LocalizationItemInstanceId(Guid.Parse("13677544-6244-4d64-80c0-09af4bae5fa3"));
        internal static LocalizationItemInstanceId SyslblHeaderActual { get; } = new LocalizationItemInstanceId(Guid.Parse("90b12395-9267-4eb2-8487-8d39f4d77f30"));
        internal static LocalizationItemInstanceId SyslblHeaderLast { get; } = new LocalizationItemInstanceId(Guid.Parse("983a56ea-e6ae-4194-97ab-c4425f893c29"));
        internal static LocalizationItemInstanceId SyslblHeaderMin { get; } = new LocalizationItemInstanceId(Guid.Parse("87482186-fca6-42ce-9df3-d6f08cc0ad5c"));
        internal static LocalizationItemInstanceId SyslblHeaderAvg { get; } = new LocalizationItemInstanceId(Guid.Parse("ffefad37-645b-43d0-aa04-2bb4003ce60e"));
        internal static LocalizationItemInstanceId SyslblHeaderMax { get; } = new LocalizationItemInstanceId(Guid.Parse("4e562705-0098-47bf-992c-8648e85cab9d"));
        internal static LocalizationItemInstanceId SyslblHeaderTimeoutCount { get; } = new LocalizationItemInstanceId(Guid.Parse("4f63f904-8282-4b3c-8b96-1e48f5619e90"));
        internal static LocalizationItemInstanceId SyslblHeaderTimeout { get; } = new LocalizationItemInstanceId(Guid.Parse("7aa0496d-6134-4f8d-8a2c-ef3c5edede2e"));
        internal static LocalizationItemInstanceId SyslblTimeoutAdd { get; } = new LocalizationItemInstanceId(Guid.Parse("70502dc9-287a-4d96-ab7c-8e4f8467c83a"));
        internal static LocalizationItemInstanceId SyslblHeaderDisableTimeout { get; } = new LocalizationItemInstanceId(Guid.Parse("04416694-2a0f-4631-9f98-8bd35c0e189a"));
        /// <summary>
        /// The numbered SeqInternal properties pair one-to-one with the table names of the same
        /// number. Renumbering one without the other would give a name another entry's id.
        /// </summary>
        internal static LocalizationItemInstanceId SysSeqInternal001 { get; } = new LocalizationItemInstanceId(Guid.Parse("02be8d01-8e34-455e-ad9d-ea41f45eb56f"));
        internal static LocalizationItemInstanceId SysSeqInternal002 { get; } = new LocalizationItemInstanceId(Guid.Parse("b7b06a86-aab5-447f-a450-5bda09c49e79"));
        internal static LocalizationItemInstanceId SysSeqInternal003 { get; } = new LocalizationItemInstanceId(Guid.Parse("8dc18b9e-03b6-439f-8fe0-e17bf463b7c9"));
        internal static LocalizationItemInstanceId SysSeqInternal004 { get; } = new LocalizationItemInstanceId(Guid.Parse("3d54237c-c5a3-4149-9589-6afa21d3c3a5"));
        internal static LocalizationItemInstanceId SysSeqInternal005 { get; } = new LocalizationItemInstanceId(Guid.Parse("cc378158-9699-4b7b-8fa2-0c9b63327eb6"));
        internal static LocalizationItemInstanceId SysSeqInternal006 { get; } = new LocalizationItemInstanceId(Guid.Parse("bbd2cb6d-9d35-4c44-b32e-a40431e59dcc"));
        internal static LocalizationItemInstanceId SysSeqInternal007 { get; } = new LocalizationItemInstanceId(Guid.Parse("3ca1f1fd-5dbb-496d-b84a-90ae7f8a967c"));
        internal static LocalizationItemInstanceId SysSeqInternal008 { get; } = new LocalizationItemInstanceId(Guid.Parse("2b0855f3-e520-4de0-a080-af7703f083ca"));
        internal static LocalizationItemInstanceId SysSeqInternal009 { get; } = new LocalizationItemInstanceId(Guid.Parse("b5039ce8-b394-4185-ace0-a0b958c9c1b3"));
        internal static LocalizationItemInstanceId SysSeqInternal010 { get; } = new LocalizationItemInstanceId(Guid.Parse("7dddfec7-2665-4e4b-86c7-fec7e43b4941"));
        internal static LocalizationItemInstanceId SysSeqInternal011 { get; } = new LocalizationItemInstanceId(Guid.Parse("0337b3ef-e9f1-4f6b-9c62-39ebda54f50d"));
        internal static LocalizationItemInstanceId SysSeqInternal012 { get; } = new LocalizationItemInstanceId(Guid.Parse("3ec5bbde-d6e9-4d95-a585-faa79a16ba22"));
        internal static LocalizationItemInstanceId SysSeqInternal013 { get; } = new LocalizationItemInstanceId(Guid.Parse("6ce1737e-d4c2-4458-8dd4-676a8ea3d424"));
        internal static LocalizationItemInstanceId SysSeqInternal014 { get; } = new LocalizationItemInstanceId(Guid.Parse("0f970c36-c80b-4cfb-a807-60b15563dee4"));
        internal static LocalizationItemInstanceId SysSeqInternal015 { get; } = new LocalizationItemInstanceId(Guid.Parse("5b6a78eb-8e97-4991-8b76-2313fd7a60c4"));
        internal static LocalizationItemInstanceId SysSeqInternal016 { get; } = new LocalizationItemInstanceId(Guid.Parse("f524bf51-49e4-4f3e-97df-34c70bb71d35"));
        internal static LocalizationItemInstanceId SysSeqInternal017 { get; } = new LocalizationItemInstanceId(Guid.Parse("6e46393e-8a0f-44a1-a62a-6810c19f12a2"));
        internal static LocalizationItemInstanceId SysSeqInternal018 { get; } = new LocalizationItemInstanceId(Guid.Parse("0a7cf803-3996-403e-a0e0-deb8756f8661"));
        internal static LocalizationItemInstanceId SysSeqInternal019 { get; } = new LocalizationItemInstanceId(Guid.Parse("75f42ef5-ed9c-4c70-9575-4fec8b9e9c64"));
        internal static LocalizationItemInstanceId SysSeqInternal020 { get; } = new LocalizationItemInstanceId(Guid.Parse("1ce450cf-2672-4d13-b867-8586c69420d1"));
        internal static LocalizationItemInstanceId SysSeqInternal021 { get; } = new LocalizationItemInstanceId(Guid.Parse("f061ce67-9430-460c-88dc-e5d0d8a6541c"));
        internal static LocalizationItemInstanceId SysSeqInternal022 { get; } = new LocalizationItemInstanceId(Guid.Parse("e5e32f49-f470-4af6-89e5-68094be29e10"));
        internal static LocalizationItemInstanceId SysSeqInternal023 { get; } = new LocalizationItemInstanceId(Guid.Parse("e5c38b99-2a64-4b4d-ac18-4fa0e76e082c"));
        internal static LocalizationItemInstanceId SysSeqInternal024 { get; } = new LocalizationItemInstanceId(Guid.Parse("8fe06420-26eb-4c2e-acaa-567047443027"));
        internal static LocalizationItemInstanceId SysSeqInternal025 { get; } = new LocalizationItemInstanceId(Guid.Parse("fddaac20-1ecf-42fa-af2f-359581c02cf7"));
        internal static LocalizationItemInstanceId SysSeqInternal026 { get; } = new LocalizationItemInstanceId(Guid.Parse("49701a51-8be2-490d-ae75-9675b87aadee"));
        internal static LocalizationItemInstanceId SysSeqInternal027 { get; } = new LocalizationItemInstanceId(Guid.Parse("cd7e618b-c710-4e3b-947e-d97669883778"));
        internal static LocalizationItemInstanceId SysSeqInternal028 { get; } = new LocalizationItemInstanceId(Guid.Parse("d6011ca1-8087-4c92-a620-647ee4323055"));
        internal static LocalizationItemInstanceId SysSeqInternal029 { get; } = new LocalizationItemInstanceId(Guid.Parse("096373e8-8b5e-45e3-9b09-e90a520a8bf1"));
        internal static LocalizationItemInstanceId SysSeqInternal030 { get; } = new LocalizationItemInstanceId(Guid.Parse("ac1d64a0-9bb2-497c-9ddb-928d7be85bd0"));
        internal static LocalizationItemInstanceId SysSeqInternal031 { get; } = new LocalizationItemInstanceId(Guid.Parse("0c98dfc3-871e-4ff2-91f0-d5e1bcc0fefa"));
        internal static LocalizationItemInstanceId SysSeqInternal032 { get; } = new LocalizationItemInstanceId(Guid.Parse("845047e4-e755-425d-be61-b8aed2d09b46"));
        internal static LocalizationItemInstanceId SysSeqInternal033 { get; } = new LocalizationItemInstanceId(Guid.Parse("d16931e1-2219-4743-b847-64d348cb5194"));
        /// <summary>
        /// Together with the next five properties, these ids pair with the table's last six names
        /// in the same way as the numbered sequence entries.
        /// </summary>
        internal static LocalizationItemInstanceId SysHWZoneBaseInternal001 { get; } = new LocalizationItemInstanceId(Guid.Parse("d7246e67-2ab5-47e5-ad6c-7f1123fedaf8"));
        internal static LocalizationItemInstanceId SysSeqBaseInternal001 { get; } = new LocalizationItemInstanceId(Guid.Parse("f676c873-cea5-495f-a0de-4440b434314d"));
        internal static LocalizationItemInstanceId SysSeqBaseInternal002 { get; } = new LocalizationItemInstanceId(Guid.Parse("5b2e7ea9-dc5e-4ef2-b751-62634773da9e"));
        internal static LocalizationItemInstanceId SysSeqButtonInternal001 { get; } = new LocalizationItemInstanceId(Guid.Parse("d812c164-bde3-44d5-893a-63f5184b9849"));
        internal static LocalizationItemInstanceId SysSeqButtonInternal002 { get; } = new LocalizationItemInstanceId(Guid.Parse("5f05b5d4-0064-43cc-96cb-24cc856a6f09"));
        internal static LocalizationItemInstanceId SysSeqButtonInternal003 { get; } = new LocalizationItemInstanceId(Guid.Parse("b642b8f6-5111-4837-a309-1ed010c38c31"));
        internal static LocalizationItemInstanceId SysSeqButtonInternal004 { get; } = new LocalizationItemInstanceId(Guid.Parse("a0da87e2-d143-495e-a6c0-91479ed17f1f"));

        // Map all internal system names to their new instance IDs
        private static readonly Dictionary<string, LocalizationItemInstanceId> _knownItems = new Dictionary<string, LocalizationItemInstanceId>()
            {
                {"m_btExit", SysbtExit},
                {"m_vbGlobalReset", SysvbGlobalReset},
                {"m_vbGlobalAutoRelease", SysvbGlobalAutoRelease},
                {"m_vbGlobalSeqReset", SysvbGlobalSeqReset},
                {"labelFeatures", SyslabelFeatures},
                {"m_btSetValueSnapshots", SysbtSetValueSnapshots},
                {"m_btTakeScreenshot", SysbtTakeScreenshot},
                {"labelSettings", SyslabelSettings},
                {"m_btSwitchFullScreen", SysbtSwitchFullScreen},
                {"m_btMinimizeApp", SysbtMinimizeApp},
                {"labelHWZones", SyslabelHWZones},
                {"m_lblLoadingStatus", SyslblLoadingStatus},
                {"VarButtonLampTest", SysVarButtonLampTest},
                {"m_SeqAutoRelease", SysSeqAutoRelease},
                {"m_vbStepSingleStepOn", SysvbStepSingleStepOn},
                {"m_vbStepSingle", SysvbStepSingle},
                {"m_vbStepReset", SysvbStepReset},
                {"m_vbStepIncrement", SysvbStepIncrement},
                {"m_vbStepDecrement", SysvbStepDecrement},
                {"m_vbStepNextValid", SysvbStepNextValid},
                {"m_lblSeqPreviousStep", SyslblSeqPreviousStep},
                {"m_lblSeqActualStep", SyslblSeqActualStep},
                {"m_lblSeqNextStep", SyslblSeqNextStep},
                {"m_lblSeqWaitingFor", SyslblSeqWaitingFor},
                {"m_lblSeqPreviousStepText", SyslblSeqPreviousStepText},
                {"m_lblSeqActualStepText", SyslblSeqActualStepText},
                {"m_lblSeqNextStepText", SyslblSeqNextStepText},
                {"m_lblSeqWaitingForText", SyslblSeqWaitingForText},
                {"m_lblHwZoneControls", SyslblHwZoneControls},
                {"m_lblManualAutoMode", SyslblManualAutoMode},
                {"m_lblEOCMode", SyslblEOCMode},
                {"m_vbEocMode", SysvbEocMode},
                {"m_lblSafetyFunctionMode", SyslblSafetyFunctionMode},
                {"m_lblAutomaticLamp", SyslblAutomaticLamp},
                {"m_lblSafetyGateLamp", SyslblSafetyGateLamp},
                {"m_lblEmergencyStopLamp", SyslblEmergencyStopLamp},
                {"m_lblEOCReachedLamp", SyslblEOCReachedLamp},
                {"m_lblHwZoneParameters", SyslblHwZoneParameters},
                {"m_btOverview", SysbtOverview},
                {"m_lblAllSeqReadyToStart", SyslblAllSeqReadyToStart},
                {"m_lblAnySeqReadyToStart", SyslblAnySeqReadyToStart},
                {"m_lblSeqParameters", SyslblSeqParameters},
                {"m_lblSeqManualControls", SyslblSeqManualControls},
                {"m_lblSeqStepTimeMonitoring", SyslblSeqStepTimeMonitoring},
                {"m_lblSeqDiagnose", SyslblSeqDiagnose},
                {"m_lblSeqDriver", SyslblSeqDriver},
                {"m_lblGlobalParameters", SyslblGlobalParameters},
                {"m_lblBackToManualConrols", SyslblBackToManualConrols},
                {"m_lblSubPanelParameters", SyslblSubPanelParameters},
                {"m_lblActStep", SyslblActStep},
                {"m_lblHeaderActual", SyslblHeaderActual},
                {"m_lblHeaderLast", SyslblHeaderLast},
                {"m_lblHeaderMin", SyslblHeaderMin},
                {"m_lblHeaderAvg", SyslblHeaderAvg},
                {"m_lblHeaderMax", SyslblHeaderMax},
                {"m_lblHeaderTimeoutCount", SyslblHeaderTimeoutCount},
                {"m_lblHeaderTimeout", SyslblHeaderTimeout},
                {"m_lblTimeoutAdd", SyslblTimeoutAdd},
                {"m_lblHeaderDisableTimeout", SyslblHeaderDisableTimeout},
                {"SeqInternal001", SysSeqInternal001},
                {"SeqInternal002", SysSeqInternal002},
                {"SeqInternal003", SysSeqInternal003},
                {"SeqInternal004", SysSeqInternal004},
                {"SeqInternal005", SysSeqInternal005},
                {"SeqInternal006", SysSeqInternal006},
                {"SeqInternal007", SysSeqInternal007},
                {"SeqInternal008", SysSeqInternal008},
                {"SeqInternal009", SysSeqInternal009},
                {"SeqInternal010", SysSeqInternal010},
                {"SeqInternal011", SysSeqInternal011},
                {"SeqInternal012", SysSeqInternal012},
                {"SeqInternal013", SysSeqInternal013},
                {"SeqInternal014", SysSeqInternal014},
                {"SeqInternal015", SysSeqInternal015},
                {"SeqInternal016", SysSeqInternal016},
                {"SeqInternal017", SysSeqInternal017},
                {"SeqInternal018", SysSeqInternal018},
                {"SeqInternal019", SysSeqInternal019},
                {"SeqInternal020", SysSeqInternal020},
                {"SeqInternal021", SysSeqInternal021},
                {"SeqInternal022", SysSeqInternal022},
                {"SeqInternal023", SysSeqInternal023},
                {"SeqInternal024", SysSeqInternal024},
                {"SeqInternal025", SysSeqInternal025},
                {"SeqInternal026", SysSeqInternal026},
                {"SeqInternal027", SysSeqInternal027},
                {"SeqInternal028", SysSeqInternal028},
                {"SeqInternal029", SysSeqInternal029},
                {"SeqInternal030", SysSeqInternal030},
                {"SeqInternal031", SysSeqInternal031},
                {"SeqInternal032", SysSeqInternal032},
                {"SeqInternal033", SysSeqInternal033},
                {"HWZoneBaseInternal001", SysHWZoneBaseInternal001},
                {"SeqBaseInternal001", SysSeqBaseInternal001},
                {"SeqBaseInternal002", SysSeqBaseInternal002},
                {"SeqButtonInternal001", SysSeqButtonInternal001},
                {"SeqButtonInternal002", SysSeqButtonInternal002},
                {"SeqButtonInternal003", SysSeqButtonInternal003},
                {"SeqButtonInternal004", SysSeqButtonInternal004},
            };
    }

}
