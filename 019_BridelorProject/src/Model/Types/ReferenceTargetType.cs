/*
 * What a reference points to: a DLL file, a NuGet reference or a Bridelor function.
 */
namespace Bridelor.Project.Model.Types;

public enum ReferenceTargetType
{
    None = 0,
    DllFile = 1_000,
    NugetComReference = 2_000,
    BridelorFunction = 3_000
}
