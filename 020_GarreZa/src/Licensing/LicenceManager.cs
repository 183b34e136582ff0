/*
 * An empty class implementing ILicenceManager and ISharedService.
 */
using Calsavex.AppFactory;

namespace GarreZa.Licensing
{
    internal class LicenceManager : ILicenceManager, ISharedService
    {

    }
}
