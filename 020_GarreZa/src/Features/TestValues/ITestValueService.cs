using Calsavex.AppFactory;

namespace GarreZa.Features.TestValues;

/// <summary>
/// The test values of a sequence, as the system layer asks for them. Nothing registers it yet, so
/// the system layer gets none.
/// </summary>
internal interface ITestValueService : ISharedService
{
}
