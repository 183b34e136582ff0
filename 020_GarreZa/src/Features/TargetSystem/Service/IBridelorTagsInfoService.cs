using System.Threading.Tasks;
using Calsavex.AppFactory;
using GarreZa.Features.TargetSystem.Model;

namespace GarreZa.Features.TargetSystem.Service;

/// <summary>
/// Supplies the tags information used for the target system.
/// </summary>
internal interface IBridelorTagsInfoService : ISharedService
{
    /// <summary>
    /// Gets the current bridelor tags information.
    /// Currently in version 3.0, Bridelor does not deliver such a file, so the GarreZa creates the file.
    /// </summary>
    /// <returns></returns>
    Task<BridelorTagsInfo> GetBridelorTagsInfo();
}
