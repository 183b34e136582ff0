/*
 * Builds new, default-populated project object graphs: a library project, a full project with one
 * plant, and the hardware zone and sequence nested under that plant. Each builder first creates
 * its child DTOs through small helper factories. It then builds an info DTO whose id properties
 * point at those children, and finally assembles a collection that holds both the children and the
 * info. The ids must come from the same instances that are stored, or the info would reference
 * items that are not in the graph. The class keeps no state, but several names take a suffix from
 * the current clock, so results differ between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Format;
namespace Bridelor.Project.Model.ProjectItems
{
    public static class ProjectItemFactory
    {
        /// <summary>
        /// Lets the library and project builders name their readme notes from the same constant in
        /// ProjectItemNames.
        /// </summary>
        internal const string NameReadmeFile = ProjectItemNames.NameReadmeFile;
        /// <summary>
        /// Creates one readme notes item, one group info collection, and two function template
        /// collections (standard and lite), each seeded with one template. It also creates empty
        /// composition, struct and interface collections. Each child's id goes into
        /// FunctionLibraryInfoDto, and the same instances are wrapped in
        /// ProjectItemCollectionLibrary.
        /// </summary>
        public static LibraryProject CreateLibraryProject(string name)
        {
            var notes = CreateEmptyNotes(NameReadmeFile);

            var groupInfo = CreateDefaultGroupInfo();

            // Only the lite collection below sets Type explicitly; this one keeps whatever Type
            // FunctionTemplateCollectionDto starts with.
            var functionTemplateCollection = new FunctionTemplateCollectionDto("Functions")
            {
                Templates = new List<FunctionTemplateDto>
                {
                    CreateDefaultFunctionTemplate(FunctionType.Standard,"New_Function"),
                }
            };

            var functionTemplateLiteCollection = new FunctionTemplateCollectionDto("Functions Lite")
            {
                Type = Bridelor.Project.Model.Types.FunctionType.FunctionLite,
                Templates = new List<FunctionTemplateDto>
                {
                    CreateDefaultFunctionTemplate(FunctionType.FunctionLite,"New_FunctionLite"),
                }
            };

            var functionCompositionCollection = new FunctionCompositionCollectionDto("Function Compositions");

            var functionStructCollection = new FunctionStructCollectionDto("Function Structs");
            var functionInterfaceCollection = new FunctionInterfaceCollectionDto("Function Interfaces");
            // Each id list holds exactly one id, matching the one-element collections built next.
            // Adding a child later means updating both the id list here and the matching
            // collection.
            var libraryInfo = new FunctionLibraryInfoDto(name)
            {
                Notes = [notes.Id],
                Groups = [groupInfo.Id],
                FunctionCompositions = [functionCompositionCollection.Id],
                FunctionStructs = [functionStructCollection.Id],
                FunctionInterfaces = [functionInterfaceCollection.Id],
                Functions = [functionTemplateCollection.Id],
                FunctionsLite = [functionTemplateLiteCollection.Id]
            };

            // Each target-typed new builds the property's collection type from a one-element array
            // holding the same instance whose id was recorded above.
            var collection = new ProjectItemCollectionLibrary
            {
                Info = libraryInfo,
                Notes = new(new[] { notes }),
                Groups = new(new[] { groupInfo }),
                FunctionCompositions = new(new[] { functionCompositionCollection }),
                FunctionStructs = new(new[] { functionStructCollection }),
                FunctionInterfaces = new(new[] { functionInterfaceCollection }),
                Functions = new(new[] { functionTemplateCollection }),
                FunctionsLite = new(new[] { functionTemplateLiteCollection })
            };



            var library = new LibraryProject(name)
            {
                Library = collection,
                Name = name
            };

            return library;
        }



        /// <summary>
        /// Assembles a top-level project from a readme notes item, empty generation, target-system
        /// and HMI items, localizations seeded from the caller's list, empty references and images,
        /// and one default plant. Unlike the library and plant builders, it builds no info DTO with
        /// child ids; the children are assigned directly. For example, name "Line1" gives a plant
        /// named "Plant_Line1".
        /// </summary>
        public static BridelorProject CreateDefaultProject(string name, List<LocalizationDto> defaultSystemLocalizations)
        {
            var notes = CreateEmptyNotes(NameReadmeFile);
            var generationSettings = CreateEmptyGenerationSettings();
            var targetSystemInfo = CreateEmptyTargetSystem();
            var hmiInfo = CreateEmptyHmiInfo();
            // The caller's list is passed on without a null check and becomes the collection's
            // Localizations.
            var localization = CreateDefaultLocalizationCollection(defaultSystemLocalizations);
            var references = CreateDefaultReferences();
            var projectImages = CreateEmptyImageDescriptions();
            var plant = CreateDefaultPlant("Plant_" + name);
            var project = new BridelorProject
            {
                Name = name,
                Notes = new(new[] { notes }),
                GenerationSettings = generationSettings,
                TargetSystemInfo = targetSystemInfo,
                HmiInfo = hmiInfo,
                Localizations = localization,
                References = references,
                ImageDescriptions = projectImages,
                Plants = new(new[] { plant })
            };


            return project;
        }

        /// <summary>
        /// Creates three fault CMZ collections, one parameter collection, one hardware zone (which
        /// carries its own sequence), one group info collection and one process value connection
        /// collection. It then lists their ids in PlantInfoDto and stores the same instances in the
        /// plant collection.
        /// </summary>
        public static ProjectItemCollectionPlant CreateDefaultPlant(string name)
        {

            var cmzSet = CreateCmzSet();
            var parameter = CreateEmptyParameterCollection();
            // The zone's name is "HwZone_" run through ProjectFileHelper.AddFilenameTimeStamp, so
            // it depends on that helper and the current time.
            var hwInfo = CreateDefaultHwInfo(ProjectFileHelper.AddFilenameTimeStamp("HwZone_"));


            var groupInfo = CreateDefaultGroupInfo();

            var processValueConnection = CreateDefaultProcessValueConnectionCollection();

            // HwZoneIds takes the id of the zone's HardwareZoneInfo rather than of the zone
            // collection itself. This relies on CreateDefaultHwInfo having assigned
            // HardwareZoneInfo before returning, which it does.
            var plantInfo = new PlantInfoDto(name)
            {
                HwZoneIds = [hwInfo.HardwareZoneInfo.Id],
                CmzCollectionIds = cmzSet.Select(cmz => cmz.Id).ToList(),
                ParameterCollectionIds = [parameter.Id],
                GroupInfoCollectionIds = [groupInfo.Id],
                ProcessValueConnectionCollectionIds = [processValueConnection.Id]
            };
            // The plant starts with an empty Notes list, whereas the project and library get a
            // readme notes item.
            var plant = new ProjectItemCollectionPlant
            {
                Notes = [],
                CmzCollection = cmzSet,
                ParameterCollection = new(new[] { parameter }),
                HardwareZones = new(new[] { hwInfo }),
                GroupInfos = new(new[] { groupInfo }),
                ProcessValueConnections = new(new[] { processValueConnection }),
                PlantInfo = plantInfo
            };

            return plant;
        }

        private static ProcessValueConnectionCollectionDto CreateDefaultProcessValueConnectionCollection()
        {
            var processValueConnection = new ProcessValueConnectionCollectionDto("Process Value Connections");

            return processValueConnection;
        }

        /// <summary>
        /// Every call returns a new instance named "GroupInfo", so a library and a plant never
        /// share a group info collection.
        /// </summary>
        private static GroupInfoCollectionDto CreateDefaultGroupInfo()
        {
            var groupInfo = new GroupInfoCollectionDto("GroupInfo");
            return groupInfo;
        }
        /// <summary>
        /// Builds the zone collection by setting properties one by one: its own CMZ set and
        /// parameter collection, plus one sequence named from "Sequence_" with a timestamp.
        /// HardwareZoneInfo is assigned last, once the ids of all children are gathered.
        /// </summary>
        public static ProjectItemCollectionHwInfo CreateDefaultHwInfo(string name)
        {
            var hwInfo = new ProjectItemCollectionHwInfo
            {
                Notes = []
            };

            // CreateCmzSet returns new instances on each call, so the plant and each zone hold
            // different CMZ collections that have the same names.
            var cmzSet = CreateCmzSet();
            hwInfo.CmzCollection = cmzSet;

            var parameter = CreateEmptyParameterCollection();
            // The collection expression wraps the single parameter collection, and its id is
            // recorded in ParameterCollectionIds below.
            hwInfo.ParameterCollection = [parameter];

            var sequence = CreateDefaultSequenceItem(ProjectFileHelper.AddFilenameTimeStamp("Sequence_"));
            hwInfo.Sequences = [sequence];

            var hwInfoDto = new HardwareZoneInfoDto(name)
            {
                SequenceIds = [sequence.SequenceInfo.Id],
                CmzCollectionIds = cmzSet.Select(cmz => cmz.Id).ToList(),
                ParameterCollectionIds = [parameter.Id],
            };

            hwInfo.HardwareZoneInfo = hwInfoDto;
            return hwInfo;
        }

        /// <summary>
        /// Creates one start step and shares it between the step collection and the logic diagram,
        /// so the diagram's step entry carries that step's id. It then fills every child
        /// collection. Finally it copies the placeholder info from CreateEmptySequenceInfo and
        /// replaces each id with the id of the real child.
        /// </summary>
        public static ProjectItemCollectionSequence CreateDefaultSequenceItem(string name)
        {


            var sequenceItemCol = new ProjectItemCollectionSequence();

            // This one instance must reach both CreateEmptyStepCollection and
            // CreateEmptyLogicDiagram; creating two steps would leave the diagram pointing at an
            // id absent from the step collection.
            var startStep = CreateStartStep();

            sequenceItemCol.Notes = [];
            // A sequence gets a single Standard CMZ collection (named "Cmz"), not the three fault
            // collections used by plants and zones.
            sequenceItemCol.CmzCollection = CreateEmptyCmzCollection(CmzType.Standard);

            sequenceItemCol.ParameterCollection = CreateEmptyParameterCollection();
            sequenceItemCol.ParameterListCollection = CreateEmptyParameterListCollection();
            sequenceItemCol.ZoneOperandCollection = CreateEmptyZoneOperandCollection();
            sequenceItemCol.StepCollection = CreateEmptyStepCollection(startStep);


            sequenceItemCol.LogicDiagram = CreateEmptyLogicDiagram(startStep);
            sequenceItemCol.FunctionInstanceCollection = CreateEmptyDriverInstanceCollection();
            sequenceItemCol.FunctionCompositionInstanceCollection = CreateEmptyFunctionCompositionInstanceCollection();
            sequenceItemCol.InterlockCollection = CreateEmptyInterlockCollection();
            sequenceItemCol.ZoneCollection = CreateEmptyZoneCollection();
            sequenceItemCol.GroupCollection = CreateEmptyGroupCollection();


            // The with expression copies the record from CreateEmptySequenceInfo and overrides
            // every id property. These reads must come after all children above are assigned, so
            // each id names a stored child.
            var sequenceInfoDto = CreateEmptySequenceInfo(name) with
            {
                Notes = [],
                CmzCollectionId = sequenceItemCol.CmzCollection.Id,
                ParameterCollectionId = sequenceItemCol.ParameterCollection.Id,
                ParameterListCollectionId = sequenceItemCol.ParameterListCollection.Id,
                ZoneOperandCollectionId = sequenceItemCol.ZoneOperandCollection.Id,
                StepCollectionId = sequenceItemCol.StepCollection.Id,
                LogicDiagramId = sequenceItemCol.LogicDiagram.Id,
                FunctionInstanceCollectionId = sequenceItemCol.FunctionInstanceCollection.Id,
                FunctionCompositionInstanceCollectionId = sequenceItemCol.FunctionCompositionInstanceCollection.Id,
                InterlockCollectionId = sequenceItemCol.InterlockCollection.Id,
                ZoneCollectionId = sequenceItemCol.ZoneCollection.Id,
                GroupCollectionId = sequenceItemCol.GroupCollection.Id,
            };//SequenceInfoDto

            // The info is attached last, after the with expression has resolved its ids.
            sequenceItemCol.SequenceInfo = sequenceInfoDto;
            return sequenceItemCol;
        }

        internal static StepDto CreateStartStep()
        {

            // The step is named "Start"; CreateEmptyLogicDiagram copies this name into its diagram
            // entry.
            return new StepDto("Start")
            {
                Description = "Start position of the sequence"
            };
        }

        /// <summary>
        /// The name is prefix plus the current time formatted by
        /// DateTimeFormatter.FileFormatToSecond. CreateLibraryProject passes "New_Function" and
        /// "New_FunctionLite" as prefixes with the matching type.
        /// </summary>
        public static FunctionTemplateDto CreateDefaultFunctionTemplate(FunctionType type = FunctionType.Standard, string prefix = "New_Template")
        {
            return new FunctionTemplateDto(prefix + DateTimeFormatter.FileFormatToSecond(DateTimeOffset.Now))
            {
                Type = type
            };
        }

        /// <summary>
        /// The interface, struct and composition builders below follow the same pattern: the name
        /// is prefix plus the formatted current time.
        /// </summary>
        public static FunctionInterfaceDto CreateDefaultFunctionInterface(string prefix = "New_Interface")
        {
            return new FunctionInterfaceDto(prefix + DateTimeFormatter.FileFormatToSecond(DateTimeOffset.Now));
        }
        internal static FunctionStructDto CreateDefaultFunctionStruct(string prefix = "New_Struct")
        {
            return new FunctionStructDto(prefix + DateTimeFormatter.FileFormatToSecond(DateTimeOffset.Now))
            {
                Description = "",
            };
        }
        internal static FunctionCompositionDto CreateDefaultFunctionComposition(string prefix = "New_Composition")
        {
            return new FunctionCompositionDto(prefix + DateTimeFormatter.FileFormatToSecond(DateTimeOffset.Now))
            {
                Description = "",
            };
        }


        /// <summary>
        /// Starts with an empty References list; CreateDefaultProject uses this as the project's
        /// References.
        /// </summary>
        private static ReferenceDescriptionCollectionDto CreateDefaultReferences()
        {
            return new ReferenceDescriptionCollectionDto("References")
            {
                Description = "References for a bridelor project",
                References = []
            };
        }

        internal static ImageDescriptionCollectionDto CreateEmptyImageDescriptions()
        {
            var imageItems = new ImageDescriptionCollectionDto("Images")
            {
                Description = "Images for a bridelor project",
                ImageDescriptions = []
            };

            return imageItems;
        }



        internal static GenerationSettingsDto CreateEmptyGenerationSettings()
        {
            return new GenerationSettingsDto("GenerationSettings")
            {
                Description = ""
            };
        }


        /// <summary>
        /// The name is supplied by the caller (NameReadmeFile in both builders), and the content
        /// type is fixed to RTF.
        /// </summary>
        internal static NotesDto CreateEmptyNotes(string name)
        {
            return new NotesDto(name)
            {
                NotesType = NotesContentType.Rtf
            };
        }

        internal static TargetSystemInfoDto CreateEmptyTargetSystem()
        {
            return new TargetSystemInfoDto("TargetSystemInfo")
            {
                Description = "",
            };
        }

        internal static HmiInfoDto CreateEmptyHmiInfo()
        {
            return new HmiInfoDto("HMIInfo")
            {
                Description = "",
            };
        }

        /// <summary>
        /// Sets DefaultLanguage to LanguageCodeIdentifier.Default and uses the caller's list as the
        /// localization entries.
        /// </summary>
        internal static LocalizationCollectionDto CreateDefaultLocalizationCollection(List<LocalizationDto> defaultSystemEntries)
        {
            return new LocalizationCollectionDto("Localization")
            {
                Description = "",
                DefaultLanguage = LanguageCodeIdentifier.Default,
                Localizations = defaultSystemEntries
            };
        }



        /// <summary>
        /// Returns three new empty CMZ collections, one per fault type, in the fixed order
        /// FatalFault, GateFortressFault, WarningFault. Each is named through ProjectItemNames, for
        /// example "Fatal Fault". Standard is not part of the set.
        /// </summary>
        internal static List<CmzCollectionDto> CreateCmzSet()
        {
            List<CmzCollectionDto> cmzCollection = new();

            var fatalFault = CreateEmptyCmzCollection(CmzType.FatalFault);
            var gateFortressFault = CreateEmptyCmzCollection(CmzType.GateFortressFault);
            var warningFault = CreateEmptyCmzCollection(CmzType.WarningFault);

            cmzCollection.Add(fatalFault);
            cmzCollection.Add(gateFortressFault);
            cmzCollection.Add(warningFault);
            return cmzCollection;
        }

        internal static ZoneCollectionDto CreateEmptyZoneCollection()
        {
            var zoneItems = new ZoneCollectionDto("Zones")
            {
                Description = "",
                Zones = []
            };

            return zoneItems;
        }

        internal static GroupInfoCollectionDto CreateEmptyGroupCollection()
        {
            var groupItems = new GroupInfoCollectionDto("Groups")
            {
                Description = "",
                GroupInfos = []
            };

            return groupItems;
        }

        internal static ZoneInterlockCollectionDto CreateEmptyInterlockCollection()
        {
            var interlockItems = new ZoneInterlockCollectionDto("MXIC")
            {
                Description = "",
                Interlocks = []
            };


            return interlockItems;
        }

        /// <summary>
        /// The constructor receives "FunctionInstanceCollection", but the initializer then sets
        /// Name, so the resulting name is "FunctionInstances". Id is set here to a new Guid,
        /// whereas the other helpers in this class leave Id to the DTO.
        /// </summary>
        internal static FunctionInstanceCollectionDto CreateEmptyDriverInstanceCollection()
        {
            var driversItemCollection = new FunctionInstanceCollectionDto("FunctionInstanceCollection")
            {
                Id = new FunctionInstanceCollectionId(Guid.NewGuid()),
                Name = "FunctionInstances",
                Description = "",
            };

            return driversItemCollection;
        }
        /// <summary>
        /// Same pattern as CreateEmptyDriverInstanceCollection: the final Name is
        /// "FunctionCompositionInstances", and Id is a fresh Guid.
        /// </summary>
        internal static FunctionCompositionInstanceCollectionDto CreateEmptyFunctionCompositionInstanceCollection()
        {
            var driversItemCollection = new FunctionCompositionInstanceCollectionDto("FunctionCompositionInstanceCollection")
            {
                Id = new FunctionCompositionInstanceCollectionId(Guid.NewGuid()),
                Name = "FunctionCompositionInstances",
                Description = "",
            };

            return driversItemCollection;
        }
        /// <summary>
        /// Places the given step on the diagram at position (0,0) through a LogicDiagramStepDto
        /// that refers to it by StepId. The step must be the same instance stored in the sequence's
        /// step collection for that reference to match.
        /// </summary>
        internal static LogicDiagramDto CreateEmptyLogicDiagram(StepDto step)
        {
            var startStep = Create(step);


            var logicDiagram = new LogicDiagramDto("LogicLayer")
            {
                Description = "LogicLayer",
                ComponentSpecificLayout = string.Empty,
                Steps = [startStep]
            };



            return logicDiagram;
        }

        /// <summary>
        /// Copies the step's name and id, and marks the entry as StepType.Step.
        /// </summary>
        private static LogicDiagramStepDto Create(StepDto step)
        {
            return new LogicDiagramStepDto(step.Name)
            {
                StepType = StepType.Step,
                StepId = step.Id,
                DiagramPositionX = 0,
                DiagramPositionY = 0,
            };
        }

        /// <summary>
        /// The spread copies the given steps into Steps, so calling with no arguments yields an
        /// empty step list. DiagramRelations always starts empty.
        /// </summary>
        internal static StepCollectionDto CreateEmptyStepCollection(params StepDto[] steps)
        {
            var stepsItem = new StepCollectionDto("Steps")
            {
                Description = "Steps",
                Steps = [..steps],
                DiagramRelations = []
            };


            return stepsItem;
        }
        internal static ZoneOperandCollectionDto CreateEmptyZoneOperandCollection()
        {
            var zoneOperatorItemCollection = new ZoneOperandCollectionDto("SystemLayer")
            {
                Description = "SystemLayer",
                Operands = []
            };

            return zoneOperatorItemCollection;
        }
        internal static ParameterCollectionDto CreateEmptyParameterCollection()
        {
            var parameterCollection = new ParameterCollectionDto("Parameter")
            {
                Description = "Parameter",
                Parameters = []
            };

            return parameterCollection;
        }
        internal static ParameterListCollectionDto CreateEmptyParameterListCollection()
        {
            var parameterListCollection = new ParameterListCollectionDto("ParameterLists")
            {
                Description = "ParameterLists",
                ParameterLists = []
            };

            return parameterListCollection;
        }

        /// <summary>
        /// Looks up the display name for the type. A CmzType missing from the name table makes
        /// ProjectItemNames.GetName throw KeyNotFoundException.
        /// </summary>
        internal static CmzCollectionDto CreateEmptyCmzCollection(CmzType cmzType)
        {
            var name = ProjectItemNames.GetName(cmzType);
            return CreateEmptyCmzCollection(cmzType, name);
        }

        /// <summary>
        /// Lets a caller choose the name freely; the type is stored unchanged.
        /// </summary>
        internal static CmzCollectionDto CreateEmptyCmzCollection(CmzType cmzType, string name)
        {
            var operation = new CmzCollectionDto(name)
            {
                Description = "",
                CmzType = cmzType,
            };

            return operation;
        }

        /// <summary>
        /// Fills every id with a parameterless-constructed placeholder that refers to no item.
        /// CreateDefaultSequenceItem overwrites all of them with real child ids.
        /// </summary>
        internal static SequenceInfoDto CreateEmptySequenceInfo(string name)
        {
            var info = new SequenceInfoDto(name)
            {
                Description = "Bridelor Sequence",
                Notes = [],
                CmzCollectionId = new CmzCollectionId(),
                ParameterCollectionId = new ParameterCollectionId(),
                ParameterListCollectionId = new ParameterListCollectionId(),
                ZoneOperandCollectionId = new ZoneOperandCollectionId(),
                StepCollectionId = new StepCollectionId(),
                LogicDiagramId = new LogicDiagramId(),
                FunctionInstanceCollectionId = new FunctionInstanceCollectionId(),
                FunctionCompositionInstanceCollectionId = new FunctionCompositionInstanceCollectionId(),
                InterlockCollectionId = new ZoneInterlockCollectionId(),
                ZoneCollectionId = new ZoneCollectionId(),
                GroupCollectionId = new GroupInfoCollectionId()
            };

            return info;
        }


    }
}
