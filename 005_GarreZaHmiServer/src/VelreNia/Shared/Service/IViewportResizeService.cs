/*
 * Declares JS-interop viewport tracking for a component passed by DotNetObjectReference with one
 * or two element references. It also declares a width query and async disposal through
 * IAsyncDisposable.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Service;

public interface IViewportResizeService : IAsyncDisposable
{
    Task Initialize(DotNetObjectReference<IComponent> component, ElementReference contentContainerRef,
        ElementReference parentContainerRef);

    Task Initialize(DotNetObjectReference<IComponent> component, ElementReference containerRef);

    Task<double> GetWidthAsync(ElementReference parentContainerRef);
}
