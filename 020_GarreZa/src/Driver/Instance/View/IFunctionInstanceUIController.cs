using Calsavex.AppFactory;

namespace GarreZa.Driver.Instance.View;

/// <summary>
/// The UI controller of the function instance editors.
/// </summary>
internal interface IFunctionInstanceUIController : IUIController
{
}
