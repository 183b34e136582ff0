/*
 * Code-behind for a Blazor component that shows one alarm as a shortened title plus a date and a
 * time, and that opens the alarm list on click.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using GarreZa.Hmi.Plugin.Model.RestApi;
using GarreZa.Hmi.Server.Alarms.Model;
using GarreZa.Hmi.Server.Alarms.Model.Dto;
using GarreZa.Hmi.Server.Alarms.Service;
using GarreZa.Hmi.Server.VelreNia.Helpers;

namespace GarreZa.Hmi.Server.Alarms.Components
{
	public partial class LastActiveAlarmComponent
	{
		private const int MaxTitleLength = 20;
		
		[Inject]
		private NavigationManager _navigationManager { get; set; }
		
		[Parameter]
		public string Id { get; set; }

		[Parameter]
		public Alarm LastActiveAlarm { get; set; }
		
		private string GetLastActiveAlarmTitleSubstring()
		{
			// The comparison is false for a null title, so that case falls through. Example: a
			// 25-character title returns its first 20 characters plus "...", 23 characters in all.
			if (LastActiveAlarm.Title?.Length > MaxTitleLength)
			{
				return LastActiveAlarm.Title.Substring(0, MaxTitleLength) + "...";
			}

			return LastActiveAlarm.Title ?? string.Empty;
		}

		private string GetLastActiveAlarmDate()
		{
			// DateTimeOffset.DateTime keeps the stored clock time without converting it to local
			// time, and ToShortDateString formats it with the current culture.
			return LastActiveAlarm.Created.DateTime.ToShortDateString()
								  .ToString(CultureInfo.DefaultThreadCurrentUICulture);
		}

		private string GetLastActiveAlarmTime()
		{
			return LastActiveAlarm.Created.DateTime.ToLongTimeString()
								   .ToString(CultureInfo.DefaultThreadCurrentUICulture);
		}

		private void OnClick()
		{
			// Here forceLoad is false, so the app routes in place, and replace is false, so a
			// browser history entry is added.
			_navigationManager.NavigateTo("/alarmList", false, false);
		}
	}
}
