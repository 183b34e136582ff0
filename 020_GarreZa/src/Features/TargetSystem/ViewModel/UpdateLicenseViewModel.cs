/*
 * Runs the licence dialog for one controller, whose connection settings arrive as init data.
 * InitializeAsync reads the request id from the controller over OPC UA or ADS, depending on the
 * connection type. CheckAllCodes fills the list of accepted activation codes, and
 * GenerateLicenseKey sends that list with the request id. CheckForLicenseKey instead asks for a
 * key already issued for that id. Both key requests go through TakeKey, which sets LicenseKey on
 * success, and SetLicense then writes LicenseKey to the controller. So the usual order is
 * initialize, check codes, generate or check, then set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Documents;
using Bridelor.Core;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc.Ads;
using Calsavex.Connectivity.Plc.Opc;
using Calsavex.Logging;
using Calsavex.Wpf.ViewModel;
using GarreZa.Shell.View.Service;
using Newtonsoft.Json;

namespace GarreZa.Features.TargetSystem.ViewModel
{
    /// <summary>
    /// Updates the runtime licence of one controller: reads its request id, checks activation codes
    /// and gets a licence key for them from the licence service, and writes a key to the controller
    /// through Calsavex.Connectivity. The licence service is an outside service: without it every
    /// check and generation ends in an error message and no key is set.
    /// </summary>
    internal class UpdateLicenseViewModel : ViewModelInitDataBase<IConnectionSettings>
    {
        private const string LicenseServiceUrl = "https://license-service.example/api/";
        private readonly ILog _log = Log.Create<UpdateLicenseViewModel>();
        private readonly IShellUiService _shellUiService;
        /// <summary>
        /// Filled only by CheckAllCodes and emptied at its start, so GenerateLicenseKey sends the
        /// codes of the latest check alone.
        /// </summary>
        private readonly List<string> _activatableCodes = new();

        public UpdateLicenseViewModel(IShellUiService shellUiService)
        {
            _shellUiService = shellUiService;
        }

        public bool ActivationCodesPanelVisibility
        {
            get;
            set
            {
                field = value;
                OnPropertyChanged(nameof(ActivationCodesPanelVisibility));
            }
        }

        /// <summary>
        /// Stays empty until InitializeAsync reads it, and both key requests refuse to run while it
        /// is empty.
        /// </summary>
        public string RequestId
        {
            get;
            private set
            {
                field = value;
                OnPropertyChanged(nameof(RequestId));
            }
        } = string.Empty;

        /// <summary>
        /// Publicly settable, so a key can be entered by hand. A successful TakeKey overwrites it,
        /// and SetLicense writes whatever it holds, even an empty string.
        /// </summary>
        public string LicenseKey
        {
            get;
            set
            {
                field = value;
                OnPropertyChanged(nameof(LicenseKey));
            }
        } = string.Empty;

        /// <summary>
        /// On failure RequestId keeps its previous value, and the error is only logged and shown,
        /// not rethrown.
        /// </summary>
        public override async Task InitializeAsync()
        {
            try
            {
                RequestId = await Read<string>("GVL_Global.strRequestID");
            }
            catch (Exception e)
            {
                _log.Error("Request id cannot be read.", e);
                _shellUiService.InformUserForError(TargetSystemSettingsResource.UpdateLicenseViewModel_ErrorGettingLicenseConnection);
            }
        }

        /// <summary>
        /// Checks each code (one a line, duplicates once) with the licence service and lists the
        /// result; only codes the service values are kept for the generation.
        /// </summary>
        internal async Task CheckAllCodes(RichTextBox result, TextBox codes)
        {
            // Clearing first drops the codes of an earlier check. A failure part-way leaves the
            // codes checked before it in the list and on screen, since the catch clears nothing.
            _activatableCodes.Clear();
            result.Document.Blocks.Clear();
            try
            {
                using var client = new HttpClient();
                // Trim strips spaces and the carriage return of Windows line ends. Blank lines are
                // dropped, and Distinct runs after trimming, so the lines "A", "" and "A " give a
                // single check of A.
                foreach (var code in codes.Text.Split('\n').Select(c => c.Trim()).Where(c => c.Length > 0).Distinct())
                {
                    // GetStringAsync throws on a non-success status, which ends the whole loop in
                    // the catch below.
                    var answer = await client.GetStringAsync(LicenseServiceUrl + "checkactivationcode/" + code);
                    // Only a non-negative whole-number answer keeps the code. "3" is kept and
                    // listed as 3, while "-1" or any text is listed as sent back and dropped.
                    var valued = int.TryParse(answer, out var value) && value >= 0;
                    if (valued)
                    {
                        _activatableCodes.Add(code);
                    }

                    result.Document.Blocks.Add(new Paragraph(new Run($"{code}: {(valued ? value.ToString() : answer)}")));
                }
            }
            catch (Exception e)
            {
                _log.Error("Activation codes cannot be checked.", e);
                _shellUiService.InformUserForError(TargetSystemSettingsResource.UpdateLicenseViewModel_ErrorCheckingActivationCodes);
            }
        }

        internal async Task GenerateLicenseKey()
        {
            if (string.IsNullOrEmpty(RequestId))
            {
                _shellUiService.InformUserForWarning(TargetSystemSettingsResource.UpdateLicenseViewModel_NoRequestIdFound);
                return;
            }

            if (_activatableCodes.Count == 0)
            {
                _shellUiService.InformUserForWarning(TargetSystemSettingsResource.UpdateLicenseViewModel_NoActivatableCodes);
                return;
            }

            // ToList copies the codes, so a later check cannot change this request. The version is
            // null when CurrentAppVersion is.
            var request = new LicenseKeyGenerateRequest { ActivationCodes = _activatableCodes.ToList(), RequestID = RequestId, GarreZaVersion = Global.CurrentAppVersion?.ToString() };
            await TakeKey(client => client.PostAsJsonAsync(LicenseServiceUrl + "GenerateLicenseKey", request),
                TargetSystemSettingsResource.UpdateLicenseViewModel_GenerateLicenseKeySuccess, TargetSystemSettingsResource.UpdateLicenseViewModel_ErrorWhileGenerating);
        }

        internal async Task CheckForLicenseKey()
        {
            if (string.IsNullOrEmpty(RequestId))
            {
                _shellUiService.InformUserForWarning(TargetSystemSettingsResource.UpdateLicenseViewModel_NoRequestIdFound);
                return;
            }

            await TakeKey(client => client.GetAsync(LicenseServiceUrl + "CheckLicenseKey/" + RequestId),
                TargetSystemSettingsResource.UpdateLicenseViewModel_LicenseKeyRestoreSuccess, TargetSystemSettingsResource.UpdateLicenseViewModel_ErrorCheckingLicenseKey);
        }

        /// <summary>
        /// Writes the licence key into the controller, which checks it itself.
        /// </summary>
        internal async Task SetLicense()
        {
            try
            {
                if (InitData.ConnectionType.Equals(ConnectionType.OpcUa))
                {
                    var opc = new OpcUaReaderWriter(InitData);
                    await opc.Connect();
                    opc.WriteValue("GVL_Global.strLicenseKey", LicenseKey);
                }
                else
                {
                    var ads = new AdsReaderWriter(InitData);
                    await ads.Connect();
                    ads.WriteValue("GVL_Global.strLicenseKey", LicenseKey);
                }
            }
            catch (Exception e)
            {
                _log.Error("Licence key cannot be written.", e);
                _shellUiService.InformUserForError(TargetSystemSettingsResource.UpdateLicenseViewModel_ErrorGettingLicenseConnection);
            }
        }

        /// <summary>
        /// Opens a new connection for each read. Connect and read errors reach the caller, here the
        /// catch in InitializeAsync.
        /// </summary>
        private async Task<T> Read<T>(string variable)
        {
            if (InitData.ConnectionType.Equals(ConnectionType.OpcUa))
            {
                var opc = new OpcUaReaderWriter(InitData);
                await opc.Connect();
                return opc.Read<T>(variable);
            }

            var ads = new AdsReaderWriter(InitData);
            await ads.Connect();
            return ads.Read<T>(variable);
        }

        /// <summary>
        /// The status code is not checked and the body is parsed either way. An error reply
        /// carrying JSON still reaches the warning branch, while a body that is not JSON throws
        /// into the catch.
        /// </summary>
        private async Task TakeKey(Func<HttpClient, Task<HttpResponseMessage>> send, string success, string error)
        {
            try
            {
                using var client = new HttpClient();
                var response = await send(client);
                var result = JsonConvert.DeserializeObject<LicenseKeyGenerateResponse>(await response.Content.ReadAsStringAsync());
                // No result, an error text or an empty key each count as failure and leave
                // LicenseKey unchanged. With a null result the message ends in a bare space.
                if (result == null || !string.IsNullOrEmpty(result.Error) || string.IsNullOrEmpty(result.LicenseKey))
                {
                    _shellUiService.InformUserForWarning(error + " " + result?.Error);
                    return;
                }

                // Only the view model changes here; the controller gets the key once SetLicense is
                // called.
                LicenseKey = result.LicenseKey;
                _shellUiService.InformUserForInformation(success);
            }
            catch (Exception e)
            {
                _log.Error(error, e);
                _shellUiService.InformUserForError(error);
            }
        }
    }
}
