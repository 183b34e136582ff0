using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Function.Library.ViewModel;

/// <summary>
/// ViewModel for the FunctionTemplateOverview; the view fills its list itself.
/// </summary>
internal class FunctionTemplateOverviewModel : ViewModelInitDataBase<FunctionTemplateCollectionId>
{
}
