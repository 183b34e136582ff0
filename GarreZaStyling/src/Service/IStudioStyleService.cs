using Calsavex.AppFactory;
using GarreZaStyling.Resources;

namespace GarreZaStyling.Service;

/// <summary>
/// Gives the studio's styled resources, such as the status and zone icons.
/// </summary>
public interface IStudioStyleService : IUIController
{
    object GetResource(StudioResourceKeys key);
}
