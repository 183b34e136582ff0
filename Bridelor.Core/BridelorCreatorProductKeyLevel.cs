/*
 * Spaced in steps of ten, so higher licence levels compare greater.
 */
namespace Bridelor.Core
{
    public enum BridelorCreatorProductKeyLevel
    {
        NoLicense        = 0,
        Express          = 10,
        Standard         = 20,
        Professional     = 30
    }
}
