using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Calsavex.AppFactory;
using GarreZa.Controls.NameDescriptionEdit;

namespace GarreZa.Features.FunctionInterface.View;

/// <summary>
/// Edits the name and description of a function interface and lists its connection points; saving
/// stores it in its collection.
/// </summary>
public class FunctionInterfaceEditView : NameDescriptionEditView
{
    public FunctionInterfaceEditView(FunctionInterfaceCollectionId collectionId, FunctionInterfaceId id)
        : this(collectionId, id, AppServices.GetService<IFunctionInterfaceService>(), new FunctionInterfaceDto[1])
    {
    }

    private FunctionInterfaceEditView(FunctionInterfaceCollectionId collectionId, FunctionInterfaceId id, IFunctionInterfaceService service, FunctionInterfaceDto[] loaded)
        : base(
            async () =>
            {
                var dto = loaded[0] = await service.Get(collectionId, id);
                return (dto.Name, dto.Description, dto.ConnectionPoints);
            },
            (name, description) => service.Update(collectionId, loaded[0] with { Name = name, Description = description }))
    {
    }
}
