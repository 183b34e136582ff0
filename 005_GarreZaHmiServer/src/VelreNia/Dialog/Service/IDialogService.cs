/*
 * Declares opening a dialog that renders component T with a title, parameters and options, closing
 * it, and an OnClose event.
 */
using Microsoft.AspNetCore.Components;
using GarreZa.Hmi.Server.VelreNia.Dialog.Model;

namespace GarreZa.Hmi.Server.VelreNia.Dialog.Service;

public interface IDialogService
{
    Task OpenAsync<T>(string title, Dictionary<string, object> parameters, IDialogOptions options) where T : ComponentBase;
    
    void Close();
    
    public event Action OnClose;
}
