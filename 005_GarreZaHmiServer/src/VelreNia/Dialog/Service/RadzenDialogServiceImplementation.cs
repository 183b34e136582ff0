/*
 * Adapts Radzen's DialogService to the project's IDialogService. Options are copied into a new
 * Radzen DialogOptions on every open, and Radzen's close event is re-raised as a parameterless
 * OnClose.
 */
using Microsoft.Extensions.Logging;
using Radzen;
using GarreZa.Hmi.Server.VelreNia.Dialog.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GarreZa.Hmi.Server.VelreNia.Dialog.Service
{
    public class RadzenDialogServiceImplementation : IDialogService
    {
        private readonly DialogService _radzenDialogService;
        public event Action OnClose;

        public RadzenDialogServiceImplementation(DialogService radzenDialogService)
        {
            _radzenDialogService = radzenDialogService;
            // The close result is dropped, so subscribers learn only that a dialog closed, not
            // which one or with what value.
            _radzenDialogService.OnClose += (result) => OnClose?.Invoke();
        }

        public Task OpenAsync<T>(string title, Dictionary<string, object> parameters, IDialogOptions options) where T : Microsoft.AspNetCore.Components.ComponentBase
        {
            var radzenDialogOptions = new Radzen.DialogOptions
            {
                Width = options.Width,
                Height = options.Height,
                Resizable = options.Resizable,
                Draggable = options.Draggable,
                AutoFocusFirstElement = options.AutoFocusFirstElement
            };

            // The task Radzen returns is handed back unchanged, so callers await Radzen's own open
            // task.
            return _radzenDialogService.OpenAsync<T>(title, parameters, radzenDialogOptions);
        }

        public void Close()
        {
            _radzenDialogService.Close();
        }
    }
}
