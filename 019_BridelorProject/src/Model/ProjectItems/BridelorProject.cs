/*
 * Holds one generated PLC project as a record. It has a name, several DTO sections (generation
 * settings, notes, target system, HMI, localizations, references, image descriptions) and a list
 * of plant collections. The constructor fills every section with a DTO built from an empty string,
 * or with an empty list, so no property of a new project is null. All setters are internal, so
 * only code in this assembly can replace a section. Outside code can still change the lists it
 * reads.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Bridelor.Project.Model.Dto;

namespace Bridelor.Project.Model.ProjectItems
{
    /// <summary>
    /// The generated PLC project.
    /// </summary>
    public record BridelorProject : IBridelorProject
    {
        /// <summary>
        /// Record value equality compares these fields. Because List&lt;T&gt; compares by
        /// reference, two projects whose notes or plants lists are different instances are unequal
        /// even when their contents match.
        /// </summary>
        private string name;
        private GenerationSettingsDto generationSettings;
        private List<NotesDto> notes;
        private TargetSystemInfoDto targetSystemInfo;
        private HmiInfoDto hmiInfo;
        private LocalizationCollectionDto localizations;
        private ReferenceDescriptionCollectionDto references;
        private ImageDescriptionCollectionDto imageDescriptions;
        private List<ProjectItemCollectionPlant> plants;
        /// <summary>
        /// Initializes a new instance of the <see cref="BridelorProject"/> class.
        /// </summary>
        public BridelorProject()
        {
            // Setting every property here lets callers use the sections of a freshly built project
            // without null checks.
            Name = string.Empty;
            GenerationSettings = new GenerationSettingsDto(string.Empty);
            // Each collection expression makes a new empty list for this instance, so two projects
            // never share a notes or plants list.
            Notes = [];
            TargetSystemInfo = new TargetSystemInfoDto(string.Empty);
            HmiInfo = new HmiInfoDto(string.Empty);
            Localizations = new LocalizationCollectionDto(string.Empty);
            References = new ReferenceDescriptionCollectionDto(string.Empty);
            ImageDescriptions = new ImageDescriptionCollectionDto(string.Empty);
            Plants = [];
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get => name; internal set => name = value;
        }

        /// <inheritdoc/>
        public GenerationSettingsDto GenerationSettings
        {
            get => generationSettings; internal set => generationSettings = value;
        }

        /// <summary>
        /// Outside the assembly the list cannot be replaced, but Add and Remove on the returned
        /// reference change this project directly.
        /// </summary>
        public List<NotesDto> Notes
        {
            get => notes; internal set => notes = value;
        }

        /// <inheritdoc/>
        public TargetSystemInfoDto TargetSystemInfo
        {
            get => targetSystemInfo; internal set => targetSystemInfo = value;
        }

        /// <inheritdoc/>
        public HmiInfoDto HmiInfo
        {
            get => hmiInfo; internal set => hmiInfo = value;
        }

        public LocalizationCollectionDto Localizations
        {
            get => localizations; internal set => localizations = value;
        }

        public ReferenceDescriptionCollectionDto References
        {
            get => references; internal set => references = value;
        }

        public ImageDescriptionCollectionDto ImageDescriptions
        {
            get => imageDescriptions; internal set => imageDescriptions = value;
        }

        /// <summary>
        /// Gets the plants.
        /// </summary>
        /// <value>The plants.</value>
        public List<ProjectItemCollectionPlant> Plants
        {
            get => plants; internal set => plants = value;
        }

    }
}
