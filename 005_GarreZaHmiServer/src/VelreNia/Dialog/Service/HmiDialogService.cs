/*
 * Opens at most one dialog at a time over an injected IDialogService. OpenDialogAsync records the
 * dialog in _dialog before opening it. The wrapped service's close event clears that record, so
 * another dialog can only open after the previous one reports closing. Dispose unhooks the handler
 * and disposes the wrapped service if it is disposable.
 */
using Microsoft.AspNetCore.Components;
using Radzen;
using GarreZa.Hmi.Server.VelreNia.Dialog.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GarreZa.Hmi.Server.VelreNia.Dialog.Service
{
    public class HmiDialogService : IHmiDialogService, IDisposable
    {
        private readonly IDialogService _dialogService;
        private IDialog? _dialog;
        public string Id { get; }

        public HmiDialogService(IDialogService dialogService, string id)
        {
            _dialogService = dialogService;
            Id = id;
            _dialogService.OnClose += OnDialogClose;
        }

        public async Task OpenDialogAsync<T>(string title, string width, string height, Dictionary<string, object> parameters) where T : ComponentBase
        {
            // While a dialog is recorded, a further call returns at once without opening or
            // queuing anything.
            if (_dialog is null)
            {
                _dialog = new Dialog.Model.Dialog
                {
                    Title = title,
                    Type = typeof(T),
                    Parameters = parameters,
                    Options = new Dialog.Model.DialogOptions
                    {
                        Width = width,
                        Height = height,
                        Resizable = false,
                        Draggable = false,
                        AutoFocusFirstElement = false
                    }
                };

                await _dialogService.OpenAsync<T>(_dialog.Title, _dialog.Parameters, _dialog.Options);
            }
        }

        public void CloseDialog()
        {
            _dialogService.Close();
        }

        /// <summary>
        /// Clearing here rather than in CloseDialog also resets the guard when a dialog closes some
        /// other way that still raises OnClose.
        /// </summary>
        private void OnDialogClose() => _dialog = null;


        public void Dispose()
        {
            // Unhooking first stops a late close event from touching this instance after disposal.
            _dialogService.OnClose -= OnDialogClose;
            (_dialogService as IDisposable)?.Dispose();
        }
    }
}
