/*
 * Declares ILicenceManager, a shared-service interface with no members.
 */
using Calsavex.AppFactory;

namespace GarreZa.Licensing;

internal interface ILicenceManager : ISharedService
{
}
