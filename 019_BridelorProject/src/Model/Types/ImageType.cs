/*
 * No member is 0, so default(ImageType) names neither Png nor Jpg.
 */
namespace Bridelor.Project.Model.Types;

public enum ImageType
{
    Png = 1_000,
    Jpg = 2_000
}
