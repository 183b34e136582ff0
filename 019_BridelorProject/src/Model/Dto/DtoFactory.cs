using System.Collections.Generic;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto
{
    /// <summary>
    /// Collection of factory methods to create DTO instances.
    /// </summary>
    static class DtoFactory
    {
        /// <summary>
        ///     Factory method to create a Dto instance for a dll reference.
        /// </summary>
        public static ReferenceDescriptionDto NewDllFileReferenceDescriptionDto(string nameDllFile)
        {
            // Replace removes every ".dll" occurrence, not only a trailing one, and is
            // case-sensitive, so "Foo.DLL" keeps its suffix and "a.dll.b.dll" becomes "a.b".
            // Passing a name with or without ".dll" yields the same id.
            var uniqueId = nameDllFile.Replace(".dll", string.Empty);
            // The suffix is re-appended so the target info always ends in exactly one ".dll", e.g.
            // "Foo" and "Foo.dll" both give id "Foo" and target info "Foo.dll". Both this and
            // package references use NugetComReference; only the shape of ReferenceTargetInfo
            // tells them apart.
            return new ReferenceDescriptionDto(uniqueId) { ReferenceTargetType = ReferenceTargetType.NugetComReference, ReferenceTargetInfo = uniqueId + ".dll" };
        }

        /// <summary>
        /// Wraps exactly one package reference in a collection named "Packages"; the collection
        /// name is fixed, so every collection built here shares it regardless of the package.
        /// </summary>
        public static ReferenceDescriptionCollectionDto NewNugetPackageReferenceDescriptionCollectionDto(string namePackage, string version)
        {
            // The list is new for each call, so callers may add further references to it without
            // affecting other collections.
            var referenceDtos = new List<ReferenceDescriptionDto> { NewNugetPackageReferenceDescriptionDto(namePackage, version) };

            return new ReferenceDescriptionCollectionDto("Packages") { References = referenceDtos };
        }

        /// <summary>
        ///     Factory method to create a Dto instance for a Nuget package reference.
        ///     The namePackage + version are included in the csproj similar to:
        ///     &lt;PackageReference Include="Package.Name" Version="1.0.0" /&gt;
        /// </summary>
        public static ReferenceDescriptionDto NewNugetPackageReferenceDescriptionDto(string namePackage, string version)
        {
            // Same stripping as for dll files, so a package name given as "Package.Name.dll" still
            // produces Include="Package.Name".
            var uniqueId = namePackage.Replace(".dll", string.Empty);
            // Neither the id nor the version is escaped before interpolation, so a quote or angle
            // bracket in either ends up verbatim in the PackageReference text. A null version
            // gives Version="".
            return new ReferenceDescriptionDto(uniqueId)
            {
                ReferenceTargetType = ReferenceTargetType.NugetComReference,
                ReferenceTargetInfo = $"<PackageReference Include=\"{uniqueId}\" Version=\"{version}\" />"
            };
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the generation settings. </param>
        internal static GenerationSettingsDto NewGenerationSettingsDto(string name)
        {
            // Description is set to empty rather than left at its default, so consumers of a
            // freshly created settings object can read it without a null check.
            return new GenerationSettingsDto(name)
            {
                Description = string.Empty,
            };
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the hardware zone info. </param>
        internal static HardwareZoneInfoDto NewHardwareZoneInfoDto(string name)
        {
            // As with generation settings, a new hardware zone starts with an empty description.
            return new HardwareZoneInfoDto(name)
            {
                Description = string.Empty,
            };
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the image description collection. </param>
        internal static ImageDescriptionCollectionDto NewImageDescriptionCollectionDto(string name)
        {
            // A new image collection likewise starts with an empty description.
            return new ImageDescriptionCollectionDto(name)
            {
                Description = string.Empty,
            };
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the interlock collection. </param>
        internal static ZoneInterlockCollectionDto NewInterlockCollectionDto(string name)
        {
            // The method name says interlock collection but the type built is
            // ZoneInterlockCollectionDto.
            return new ZoneInterlockCollectionDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the parameter collection. </param>
        internal static ParameterCollectionDto NewParameterCollectionDto(string name)
        {
            return new ParameterCollectionDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the localization collection. </param>
        internal static LocalizationCollectionDto NewLocalizationCollectionDto(string name)
        {
            return new LocalizationCollectionDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the logic diagram. </param>
        internal static LogicDiagramDto NewLogicDiagramDto(string name)
        {
            return new LogicDiagramDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the notes. </param>
        internal static NotesDto NewNotesDto(string name)
        {
            return new NotesDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the parameter list. </param>
        internal static ParameterListCollectionDto NewParameterListCollectionDto(string name)
        {
            return new ParameterListCollectionDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the plant info. </param>
        internal static PlantInfoDto NewPlantInfoDto(string name)
        {
            return new PlantInfoDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The name of the sequence info. </param>
        internal static SequenceInfoDto NewSequenceInfoDto(string name)
        {
            return new SequenceInfoDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the step collection. </param>
        internal static StepCollectionDto NewStepCollectionDto(string name)
        {
            return new StepCollectionDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the target system info. </param>
        internal static TargetSystemInfoDto NewTargetSystemInfoDto(string name)
        {
            // Every new target system starts with a daily window of 6 to 22, i.e. 16 hours per
            // day; callers that need another window must overwrite both values.
            return new TargetSystemInfoDto(name)
            {
                FromHourEveryDay = 6,
                ToHourEveryDay = 22,
            };
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the zone collection. </param>
        internal static ZoneCollectionDto NewZoneCollectionDto(string name)
        {
            return new ZoneCollectionDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the zone operand collection. </param>
        internal static ZoneOperandCollectionDto NewZoneOperandCollectionDto(string name)
        {
            return new ZoneOperandCollectionDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the group info. </param>
        internal static GroupInfoDto NewGroupInfoDto(string name)
        {
            return new GroupInfoDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the group info collection. </param>
        internal static GroupInfoCollectionDto NewGroupInfoCollectionDto(string name)
        {
            return new GroupInfoCollectionDto(name);
        }

        /// <summary>
        /// Factory method to create a Dto instance.
        /// </summary>
        /// <param name="name">The Name of the process value connection. </param>
        internal static ProcessValueConnectionCollectionDto NewProcessValueConnectionCollectionDto(string name)
        {
            return new ProcessValueConnectionCollectionDto(name);
        }
        /// <summary>
        /// Function library factories only pass the name through; all other members keep the
        /// defaults of the DTO constructors.
        /// </summary>
        internal static FunctionTemplateCollectionDto NewFunctionTemplateCollectionDto(string name)
        {
            return new FunctionTemplateCollectionDto(name);
        }
        internal static FunctionLibraryInfoDto NewFunctionLibraryInfoDto(string name)
        {
            return new FunctionLibraryInfoDto(name);
        }
        internal static FunctionInterfaceCollectionDto NewFunctionInterfaceCollectionDto(string name)
        {
            return new FunctionInterfaceCollectionDto(name);
        }
        internal static FunctionStructCollectionDto NewFunctionStructCollectionDto(string name)
        {
            return new FunctionStructCollectionDto(name);
        }
        internal static FunctionCompositionCollectionDto NewFunctionCompositionCollectionDto(string name)
        {
            return new FunctionCompositionCollectionDto(name);
        }
    }
}
