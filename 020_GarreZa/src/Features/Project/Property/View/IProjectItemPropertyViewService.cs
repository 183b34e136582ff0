using System.Threading.Tasks;
using Calsavex.AppFactory;
using GarreZa.Property.Model;

namespace GarreZa.Features.Project.Property.View;

/// <summary>
/// This service handles the opening of property views.
/// </summary>
internal interface IProjectItemPropertyViewService : IUIController
{
    /// <summary>
    /// Open the property view.
    /// </summary>
    /// <param name="typeId"></param>
    /// <param name="id"></param>
    Task OpenProperties(PropertyContentTypeId typeId, PropertyContentId id);
}
