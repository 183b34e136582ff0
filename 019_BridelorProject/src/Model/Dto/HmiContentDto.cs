/*
 * Holds one stored HMI screen: its typed id, name, width, height and element list; the explicit
 * IDto.Id exposes the same id through the shared interface.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace Bridelor.Project.Model.Dto;


[DataTransferObject("HmiContent")]
public sealed record HmiContentDto : IStorageDto, IEquatable<HmiContentDto>
{
	public HmiContentDto(string name)
	{
		Name = name;
		// Each construction draws a fresh Guid, so two records built from one name differ; a
		// with-expression keeps the existing Id.
		Id = new HmiEditorId(Guid.NewGuid());
		Elements = [];
	}

	IGuidBasedId IDto.Id => Id;

	public HmiEditorId Id { get; init; }

	public String Name { get; init; }

	public double Width { get; init; }

	public double Height { get; init; }

	public IReadOnlyList<HmiElementDto> Elements { get; init; }
}
