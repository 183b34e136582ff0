/*
 * Declares a Blazor EventCallback that receives SequenceParameterChangedEventArgs.
 */
using Microsoft.AspNetCore.Components;

namespace GarreZa.Hmi.Server.VelreNia.Sequence.Parameters;

public interface ISequenceParameterChangeNotifier
{
    EventCallback<SequenceParameterChangedEventArgs> OnParameterChanged {get; set;}
}
