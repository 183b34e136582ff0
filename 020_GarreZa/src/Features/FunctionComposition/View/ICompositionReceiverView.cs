namespace GarreZa.Features.FunctionComposition.View;

/// <summary>
/// Provides methods to handle the data of an composition receiver view.
/// </summary>
public interface ICompositionReceiverView
{
    /// <summary>
    /// Gets the data corresponding to the receiver view.
    /// </summary>
    /// <returns></returns>
    ReceiverInstanceData GetData();
}
