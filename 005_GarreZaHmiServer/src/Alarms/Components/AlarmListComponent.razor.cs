/*
 * Code-behind for a Blazor component that takes an alarm list and an id as parameters and, when an
 * alarm is clicked, leaves for the diagnose page through the injected NavigationManager.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GarreZa.Hmi.Plugin.Model.RestApi;
using GarreZa.Hmi.Server.Alarms.Model;
using GarreZa.Hmi.Server.Alarms.Service;
using GarreZa.Hmi.Server.VelreNia.Helpers;
using GarreZa.Hmi.Server.Shared.Resources;

namespace GarreZa.Hmi.Server.Alarms.Components
{
	public partial class AlarmListComponent
	{
		[Parameter]
		public string Id { get; set; }

		[Parameter]
		public IList<Alarm> Alarms { get; set; }

		[Inject]
		private NavigationManager _navigationManager { get; set; }

		[Inject] 
		private IStringLocalizer<HmiResource> _localizer { get; set; } = null!;

		private void ClickAlarm(Alarm alarm)
		{
			// Passing true as forceLoad makes the browser fully reload at the new address instead
			// of routing inside the running app.
			_navigationManager.NavigateTo("bridelorDiagnose", true);
		}
	}
}
