/*
 * Holds an element's X and Y, width, height, Z index and its required SVG text.
 */
using Calsavex.Shared.Dto;

namespace Bridelor.Project.Model.Dto;

[DataTransferObject("HmiElement")]
public sealed record HmiElementDto(double X, double Y, double Width, double Height, Int32 ZIndex)
{
	public required string Svg { get; init; }
}
