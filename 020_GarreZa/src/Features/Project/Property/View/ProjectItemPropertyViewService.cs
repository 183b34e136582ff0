/*
 * Loads a plant, hardware zone or sequence by the Guid of the given content id, wraps its name and
 * description in a property object, and hands that object to the shell's property grid. The object
 * holds a callback that writes back the loaded record with only its description replaced. It calls
 * that callback each time an edit ends.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Property.Model;
using GarreZa.Shell.View.Service;

namespace GarreZa.Features.Project.Property.View;

/// <summary>
/// Shows the name and description of a plant, hardware zone or sequence in the property grid; an
/// edited description is stored at once.
/// </summary>
internal class ProjectItemPropertyViewService : IProjectItemPropertyViewService
{
    /// <summary>
    /// Every property object built here reports this owner.
    /// </summary>
    private static readonly PropertyOwnerId Owner = new(Guid.Parse("9D3E4C21-6A7B-4F80-B1C2-3D4E5F60718A"));

    private readonly IShellUiService _shellUiService;
    private readonly IPlantInfoService _plantInfoService;
    private readonly IHardwareZoneInfoService _hardwareZoneInfoService;
    private readonly ISequenceInfoService _sequenceInfoService;

    public ProjectItemPropertyViewService(IShellUiService shellUiService, IPlantInfoService plantInfoService,
        IHardwareZoneInfoService hardwareZoneInfoService, ISequenceInfoService sequenceInfoService)
    {
        _shellUiService = shellUiService;
        _plantInfoService = plantInfoService;
        _hardwareZoneInfoService = hardwareZoneInfoService;
        _sequenceInfoService = sequenceInfoService;
    }

    public async Task OpenProperties(PropertyContentTypeId typeId, PropertyContentId id)
    {
        ProjectItemProperties content;
        if (typeId.Equals(WellKnownPropertyViewTypes.Plant))
        {
            // The content id's Guid is reused as the plant's id, and the same holds for the other
            // two kinds.
            var plant = await _plantInfoService.Get(new PlantId(id.Guid));
            // The callback captures the record as it was loaded, so the saved copy carries the
            // other fields as they were when the grid opened.
            content = new ProjectItemProperties(typeId, id, plant.Name, plant.Description,
                description => _plantInfoService.Update(plant with { Description = description }));
        }
        else if (typeId.Equals(WellKnownPropertyViewTypes.HardwareZone))
        {
            var hardwareZone = await _hardwareZoneInfoService.Get(new HardwareZoneId(id.Guid));
            content = new ProjectItemProperties(typeId, id, hardwareZone.Name, hardwareZone.Description,
                description => _hardwareZoneInfoService.Update(hardwareZone with { Description = description }));
        }
        else if (typeId.Equals(WellKnownPropertyViewTypes.Sequence))
        {
            var sequence = await _sequenceInfoService.Get(new SequenceId(id.Guid));
            content = new ProjectItemProperties(typeId, id, sequence.Name, sequence.Description,
                description => _sequenceInfoService.Update(sequence with { Description = description }));
        }
        else
        {
            // An unknown type throws before the grid is touched.
            throw new ArgumentException($"No properties for {nameof(PropertyContentTypeId)} {typeId}.");
        }

        _shellUiService.SetPropertyGrid(content);
    }

    /// <summary>
    /// The properties of a project item; the name is changed by renaming the item.
    /// </summary>
    internal class ProjectItemProperties : PropertyContentBase
    {
        private readonly Func<string, Task<bool>> _saveDescription;

        public ProjectItemProperties(PropertyContentTypeId typeId, PropertyContentId id, string name, string description, Func<string, Task<bool>> saveDescription)
        {
            OwnerId = Owner;
            TypeId = typeId;
            Id = id;
            Name = name;
            Description = description;
            _saveDescription = saveDescription;
        }

        /// <summary>
        /// Read-only in the grid, so only Description can be edited.
        /// </summary>
        [Display(Name = "Name", Order = 1)]
        [ReadOnly(true)]
        public string Name { get; }

        [Display(Name = "Description", Order = 2)]
        public string Description { get; set; }

        /// <summary>
        /// The save is started without awaiting it, and its bool result is discarded; the
        /// description sent is the value at the end of the edit.
        /// </summary>
        internal override void OnEditPropertyFinished() => _ = _saveDescription(Description);
    }
}
