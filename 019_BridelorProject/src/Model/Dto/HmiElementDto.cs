/*
 * Describes one HMI element as an immutable record holding its name, type, position, size,
 * stacking order, background colour, process value link and type-specific items. The constructor
 * generates a fresh Id and builds SpecificItems from that Id.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace Bridelor.Project.Model.Dto
{
    public sealed record HmiElementDto : IDto, IStorageDto
    {
        public HmiElementDto(string name)
        {
            Id = new HmiElementId(Guid.NewGuid());
            Name = name;
            // SpecificItems is built from the Id generated just above, so this line must come
            // after it. An Id set later through an initializer or with-expression is not passed on
            // to SpecificItems.
            SpecificItems = new HmiElementSpecificDto(Id);
            BackgroundColor = string.Empty;
        }

        IGuidBasedId IDto.Id => Id;

        public HmiElementId Id { get; init; }

        public ElementType Type { get; init; }

        public string Name { get; init; }

        public double PositionX { get; init; }

        public double PositionY { get; init; }

        public double Width { get; init; }

        public double Height { get; init; }

        public int ZIndex { get; init; }

        public string BackgroundColor { get; init; }

        public ProcessValueConnectionId ProcessValue { get; init; }

        public HmiElementSpecificDto SpecificItems { get; init; }
    }
}
