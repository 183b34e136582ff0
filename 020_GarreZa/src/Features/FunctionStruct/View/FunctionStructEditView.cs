using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Calsavex.AppFactory;
using GarreZa.Controls.NameDescriptionEdit;

namespace GarreZa.Features.FunctionStruct.View;

/// <summary>
/// Edits the name and description of a function struct and lists its variables; saving
/// stores it in its collection.
/// </summary>
public class FunctionStructEditView : NameDescriptionEditView
{
    public FunctionStructEditView(FunctionStructCollectionId collectionId, FunctionStructId id)
        : this(collectionId, id, AppServices.GetService<IFunctionStructService>(), new FunctionStructDto[1])
    {
    }

    private FunctionStructEditView(FunctionStructCollectionId collectionId, FunctionStructId id, IFunctionStructService service, FunctionStructDto[] loaded)
        : base(
            async () =>
            {
                var dto = loaded[0] = await service.Get(collectionId, id);
                return (dto.Name, dto.Description, dto.Variables);
            },
            (name, description) => service.Update(collectionId, loaded[0] with { Name = name, Description = description }))
    {
    }
}
