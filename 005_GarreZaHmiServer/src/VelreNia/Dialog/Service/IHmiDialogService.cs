/*
 * Declares a dialog host with an Id that opens component T from a title, width and height strings
 * and optional parameters, and that closes it.
 */
using Microsoft.AspNetCore.Components;

namespace GarreZa.Hmi.Server.VelreNia.Dialog.Service;

public interface IHmiDialogService
{
    public string Id { get; }

    public Task OpenDialogAsync<T>(
        string title, 
        string width,
        string height,
        Dictionary<string, object>? parameters) where T : ComponentBase;

    public void CloseDialog();
}
