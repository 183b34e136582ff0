/*
 * Renders the application shell and watches the process-value connection once per watchdog second.
 * The shell is a page title, a top component, the header, a sidebar with NavMenu, the routed Body
 * in main, and the Radzen host components. When polling reports the connection down, a single
 * fatal alarm is raised and _connectionService.Connect is called through the private
 * OnConnectionLost event. When the connection service reports a connection, the alarm is removed,
 * the layout re-renders and the current URL is force-reloaded; authentication changes also end in
 * a re-render and force-reload. _notifyLostConnection is the flag shared by these paths, and
 * Dispose detaches the handlers that OnInitialized attached.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen.Blazor;
using GarreZa.Hmi.Server.Alarms.Model;
using GarreZa.Hmi.Server.Alarms.Model.Dto;
using GarreZa.Hmi.Server.Alarms.Service;
using GarreZa.Hmi.Server.Header.Components;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.VelreNia.Authentication.Service;
using GarreZa.Hmi.Server.VelreNia.Cmz.Components;
using GarreZa.Hmi.Server.VelreNia.Connection.Service;
using GarreZa.Hmi.Server.VelreNia.Dialog.Service;
using GarreZa.Hmi.Server.VelreNia.Issues.Components;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;
using GarreZa.Hmi.Server.Shared.Resources;
using GarreZa.Hmi.Server.Shared.Service;

namespace GarreZa.Hmi.Server.Shared.Pages
{
    public class MainLayout : LayoutComponentBase, IDisposable
    {
        /// <summary>
        /// Marker attribute put on each layout element so the component's scoped CSS rules match
        /// it; every element those rules style needs the same value.
        /// </summary>
        private const string CssScope = "b-nquxhi5vpn";

        [Inject] private IStringLocalizer<HmiResource> _localizer { get; set; } = null!;

        [Inject] private IHmiWatchdog _hmiWatchDog { get; set; } = null!;

        [Inject] private IProcessValuePollingService _processValuePollingService { get; set; } = null!;

        [Inject] private IOperationResultIssuesService _operationResultIssuesService { get; set; } = null!;

        [Inject] private IAuthenticationStateService _authenticationStateService { get; set; } = null!;

        [Inject] private NavigationManager _navigationManager { get; set; } = null!;

        [Inject] private IConnectionService _connectionService { get; set; } = null!;

        [Inject] private IAlarmService _alarmService { get; set; } = null!;

        private IHmiDialogService _issueReportDialogService = null!;

        /// <summary>
        /// True means a loss has not yet been reported. HandleLostConnection sets it false, and
        /// only OnConnectionEstablished sets it back to true.
        /// </summary>
        private bool _notifyLostConnection = false;

        /// <summary>
        /// Its only subscriber, added in OnInitialized, is _connectionService.Connect, so invoking
        /// it asks for a reconnect.
        /// </summary>
        private event System.Action? OnConnectionLost;

        /// <summary>
        /// Kept in a field so Dispose can remove the same delegate instance; a new lambda there
        /// would not match and would unsubscribe nothing.
        /// </summary>
        private System.Action? _connectionEstablishedHandler;

        /// <summary>
        /// One instance is reused for every outage, and its fixed Id lets OnConnectionEstablished
        /// remove it.
        /// </summary>
        private Alarm _connectionLostAlarm = null!;

        protected override void OnInitialized()
        {
            _hmiWatchDog.OnCycleSecondElapsed += IntervalElapsed;
            _authenticationStateService.AuthenticationStateChanged += OnAuthenticationStateChangedAsync;

            // Armed at start so the first tick that finds no connection reports it.
            _notifyLostConnection = true;

            OnConnectionLost += _connectionService.Connect;
            _connectionEstablishedHandler = async () => { await OnConnectionEstablished(); };
            _connectionService.OnConnectionEstablished += _connectionEstablishedHandler;

            _connectionLostAlarm = new()
            {
                Id = Guid.Parse("ea26fb07-2f93-462a-8ede-fdbce8f3fc54"),
                AlarmType = AlarmType.Standard,
                Severity = Severity.Fatal,
                Title = HmiResource.ServerConnection ?? "",
                Message = $"{HmiResource.ServerConnection}: {HmiResource.Disconnected}",
                NavigateUrl = "bridelorDiagnose"
            };

            base.OnInitialized();
        }


        /// <summary>
        /// Example trace: a tick with the connection down and the flag true raises the alarm, calls
        /// Connect and clears the flag. Later ticks while still down do nothing. A tick that sees
        /// the connection up while the flag is still false calls Connect again, on every such tick,
        /// until OnConnectionEstablished re-arms the flag.
        /// </summary>
        private void IntervalElapsed(object? sender, WatchdogEventArgs e)
        {
            if (!_processValuePollingService.IsConnectionActive() && _notifyLostConnection)
            {
                HandleLostConnection();
            }

            if (_processValuePollingService.IsConnectionActive() && !_notifyLostConnection)
            {
                HandleAutomaticallyEstablishedConnection();
            }
        }

        private void HandleLostConnection()
        {
            // Cleared first so later ticks in the same outage neither add the alarm again nor call
            // Connect again.
            _notifyLostConnection = false;
            
            // Timestamp refreshed per outage because the same instance is reused.
            _connectionLostAlarm.Created = DateTimeOffset.Now;
            _alarmService.Add(_connectionLostAlarm);
            OnConnectionLost?.Invoke();
        }

        private void HandleAutomaticallyEstablishedConnection()
        {
            // Calls Connect through the same event, without adding an alarm, when polling sees the
            // connection back before the connection service has reported it.
            OnConnectionLost?.Invoke();
        }

        private async Task OnConnectionEstablished()
        {
            // Re-arms loss reporting for the next outage.
            _notifyLostConnection = true;

            _alarmService.Remove(_connectionLostAlarm.Id);

            // InvokeAsync moves the re-render onto the renderer's synchronization context, since
            // the event may arrive on another thread.
            await InvokeAsync(() => { StateHasChanged(); });

            // forceLoad true makes the browser reload the current URL from the server, so the
            // component tree starts fresh.
            _navigationManager.NavigateTo(_navigationManager.Uri, true);
        }


        /// <summary>
        /// Opens IssueReportDialogComponent at 90% width and 55vh height. Task.Run leaves the
        /// raising thread at once, and the dialog call is marshalled onto the renderer's context.
        /// </summary>
        private void IssuesProcessed(object? sender, ProcessedIssuesArgs args)
        {
            Task.Run(async () =>
            {
                var parameters = new Dictionary<string, object?>()
                {
                    { "Issues", args.Issues },
                    { "UnknownIssueOccured", args.UnknownIssueOccured },
                    { "UseConditionalFormatting", true },
                    { "DiagnoseUrl", "bridelorDiagnose" }
                };

                await InvokeAsync(() =>
                {
                    return _issueReportDialogService.OpenDialogAsync<IssueReportDialogComponent>(_localizer["IssuesReport"], "90%", "55vh", parameters);
                });
            });
        }

        /// <summary>
        /// Re-renders first, then force-reloads the current URL so the page is rebuilt under the
        /// new authentication state.
        /// </summary>
        private async Task OnAuthenticationStateChangedAsync()
        {
            await InvokeAsync(() =>
            {
                StateHasChanged();
            });

            _navigationManager.NavigateTo(_navigationManager.Uri, true);
        }

        /// <summary>
        /// Detaches every handler so the injected services stop calling into a disposed layout.
        /// </summary>
        public void Dispose()
        {
            _hmiWatchDog.OnCycleSecondElapsed -= IntervalElapsed;
            
            _operationResultIssuesService.OnIssuesProcessed -= IssuesProcessed;

            // The cast requires the concrete HmiDialogService type; any other implementation
            // throws InvalidCastException here.
            if (_issueReportDialogService != null)
            {
                ((HmiDialogService)_issueReportDialogService).Dispose();
            }
            
            if (_connectionService != null)
            {
                OnConnectionLost -= _connectionService.Connect;
                _connectionService.OnConnectionEstablished -= _connectionEstablishedHandler;
            }

            _authenticationStateService.AuthenticationStateChanged -= OnAuthenticationStateChangedAsync;
        }

        /// <summary>
        /// Sequence numbers are fixed per call site so the diff can match frames between renders.
        /// Nesting: page-container holds the header and the page div, and the page div holds the
        /// sidebar (NavMenu) and main (Body).
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, _localizer["GarreZaHmi"].Value)));
            builder.CloseComponent();

            builder.OpenComponent<CmzComponent>(3);
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "page-container");
            // AddAttribute with only a name adds a value-less attribute, here the scope marker.
            builder.AddAttribute(6, CssScope);

            builder.OpenComponent<BridelorHeader>(7);
            builder.CloseComponent();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "page");
            builder.AddAttribute(10, CssScope);

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "sidebar");
            builder.AddAttribute(13, CssScope);
            builder.OpenComponent<NavMenu>(14);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(15, "main");
            builder.AddAttribute(16, CssScope);
            builder.AddContent(17, Body);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<RadzenComponents>(18);
            builder.CloseComponent();
        }
    }
}
