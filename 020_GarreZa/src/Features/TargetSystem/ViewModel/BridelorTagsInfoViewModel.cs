/*
 * Loads license and tag-count figures for a target system and exposes them as bindable strings.
 * InitializeAsync takes the connection settings from the init data and reads the request ID from
 * the PLC over OPC UA or ADS. It then calls CheckForLicenseKey, which asks an HTTP service for the
 * number of licensed tags keyed by that ID. Finally it fills the remaining counts from the
 * tags-info service. Failures of the PLC read and the HTTP call are shown to the user through the
 * shell UI service and do not stop the rest of the sequence.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using GarreZa.Shell.View.Service;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc.Ads;
using Calsavex.Connectivity.Plc.Opc;
using Calsavex.Modularization;
using Calsavex.Wpf.ViewModel;
using GarreZa.Features.TargetSystem.Model;
using GarreZa.Features.TargetSystem.Service;
using Newtonsoft.Json;
using Bridelor.Core;

namespace GarreZa.Features.TargetSystem.ViewModel
{
	[RegisterViewModel]
	internal class BridelorTagsInfoViewModel : ViewModelInitDataBase<IConnectionSettings>
	{
		
		/// <summary>
		/// Copied from InitData at the start of InitializeAsync and null before that.
		/// </summary>
		private IConnectionSettings _connectionSettings;

		/// <summary>
		/// The counts are held as strings and shown without parsing. The licensed count comes from
		/// ToString on the service response, and the others come straight from the tags-info
		/// result.
		/// </summary>
		private string _noOfLicensedTags;
		private string _noOfTags;
		private string _noOfMinimumTags;
		private string _noOfAllZones;
		private string _noOfUserZones;
		private string _noOfSystemZones;
		private string _noOfStepsAndUserZones;
		private string _noOfCmzs;
		private string _noOfSteps;
		private string _noOfParameters;
		/// <summary>
		/// Starts empty rather than null, so if no connection branch sets it, the license lookup is
		/// sent with an empty ID.
		/// </summary>
		private string _requestId = "";

		private readonly IBridelorTagsInfoService _bridelorTagsInfoService;
		private readonly IShellUiService _shellUiService;

		/// <summary>
		/// Every property below follows this setter pattern: an ordinal string comparison skips the
		/// change notification when the text is unchanged, including null replaced by null.
		/// </summary>
		public string NumberOfLicensedTags
		{
			get { return _noOfLicensedTags; }
			set
			{
				if (!string.Equals(_noOfLicensedTags, value, StringComparison.Ordinal))
				{
					_noOfLicensedTags = value;
					OnPropertyChanged(WellKnownPropertyChanged.NumberOfLicensedTags);
				}
			}
		}

		public string NumberOfTags
		{
			get { return _noOfTags; }
			set
			{
				if (!string.Equals(_noOfTags, value, StringComparison.Ordinal))
				{
					_noOfTags = value;
					OnPropertyChanged(WellKnownPropertyChanged.NumberOfTags);
				}
			}
		}

		public string NumberOfMinimumTags
		{
			get { return _noOfMinimumTags; }
			set
			{
				if (!string.Equals(_noOfMinimumTags, value, StringComparison.Ordinal))
				{
					_noOfMinimumTags = value;
					OnPropertyChanged(WellKnownPropertyChanged.NumberOfMinimumTags);
				}
			}
		}

		public string NumberOfAllZones
		{
			get { return _noOfAllZones; }
			set
			{
				if (!string.Equals(_noOfAllZones, value, StringComparison.Ordinal))
				{
					_noOfAllZones = value;
					OnPropertyChanged(WellKnownPropertyChanged.NumberOfAllZones);
				}
			}
		}

		public string NumberOfUserZones
		{
			get { return _noOfUserZones; }
			set
			{
				if (!string.Equals(_noOfUserZones, value, StringComparison.Ordinal))
				{
					_noOfUserZones = value;
					OnPropertyChanged(WellKnownPropertyChanged.NumberOfUserZones);
				}
			}
		}

		public string NumberOfSystemZones
		{
			get { return _noOfSystemZones; }
			set
			{
				if (!string.Equals(_noOfSystemZones, value, StringComparison.Ordinal))
				{
					_noOfSystemZones = value;
					OnPropertyChanged(WellKnownPropertyChanged.NumberOfSystemZones);
				}
			}
		}

		public string NumberOfStepsAndUserZones
		{
			get { return _noOfStepsAndUserZones; }
			set
			{
				if (!string.Equals(_noOfStepsAndUserZones, value, StringComparison.Ordinal))
				{
					_noOfStepsAndUserZones = value;
					OnPropertyChanged(WellKnownPropertyChanged.NumberOfStepsAndUserZones);
				}
			}
		}

		public string NumberOfCmzs
		{
			get { return _noOfCmzs; }
			set
			{
				if (!string.Equals(_noOfCmzs, value, StringComparison.Ordinal))
				{
					_noOfCmzs = value;
					OnPropertyChanged(WellKnownPropertyChanged.NumberOfCmzs);
				}
			}
		}

		public string NumberOfSteps
		{
			get { return _noOfSteps; }
			set
			{
				if (!string.Equals(_noOfSteps, value, StringComparison.Ordinal))
				{
					_noOfSteps = value;
					OnPropertyChanged(WellKnownPropertyChanged.NumberOfSteps);
				}
			}
		}

		public string NumberOfParameters
		{
			get { return _noOfParameters; }
			set
			{
				if (!string.Equals(_noOfParameters, value, StringComparison.Ordinal))
				{
					_noOfParameters = value;
					OnPropertyChanged(WellKnownPropertyChanged.NumberOfParameters);
				}
			}
		}

		/// <summary>
		/// Appended to the lookup address in CheckForLicenseKey and quoted in the warning shown
		/// when no key exists for it.
		/// </summary>
		public string RequestId
		{
			get { return _requestId; }
			set
			{
				if (!string.Equals(_requestId, value, StringComparison.Ordinal))
				{
					_requestId = value;
					OnPropertyChanged(WellKnownPropertyChanged.RequestId);
				}
			}
		}

		public BridelorTagsInfoViewModel(IBridelorTagsInfoService bridelorTagsInfoService, IShellUiService shellUiService)
		{
			_bridelorTagsInfoService = bridelorTagsInfoService;
			_shellUiService = shellUiService;
		}

		/// <summary>
		/// Dispose and Initialize do nothing, and all loading happens in InitializeAsync.
		/// </summary>
		public override void Dispose() { }

		public override void Initialize() {  }

		public override async Task InitializeAsync()
		{
			// With null init data, the ConnectionType access below throws inside the try and is
			// shown as the generic read error.
			_connectionSettings = InitData;

			try
			{
				// Only OPC UA and ADS are read; any other connection type leaves RequestId empty
				// and shows no message.
				if (_connectionSettings.ConnectionType.Equals(ConnectionType.OpcUa))
				{
					OpcUaReaderWriter opc = new OpcUaReaderWriter(_connectionSettings);
					await opc.Connect();

					RequestId = opc.Read<string>("GVL_Global.strRequestID");
				}
				else if (_connectionSettings.ConnectionType.Equals(ConnectionType.Ads))
				{
					AdsReaderWriter ads = new AdsReaderWriter(_connectionSettings);
					await ads.Connect();

					RequestId = ads.Read<string>("GVL_Global.strRequestID");
				}
			}
			catch (Exception)
			{
				// The error is shown but the method goes on, so the license check still runs with
				// whatever RequestId holds.
				_shellUiService.InformUserForError(TargetSystemSettingsResource.LicenseInformationViewModel_LicenseValuesCannotBeRead);
			}

			// Runs after the PLC read because the lookup is keyed by RequestId.
			await CheckForLicenseKey();

			BridelorTagsInfo info = await _bridelorTagsInfoService.GetBridelorTagsInfo();
			// A null result leaves every count property at its previous value, which is null on
			// the first load.
			if(info != null )
			{
				NumberOfTags = info.NumberOfTags;
				NumberOfMinimumTags = info.NumberOfMinimumTags;
				NumberOfAllZones = info.NumberOfAllZones;
				NumberOfUserZones = info.NumberOfUserZones;
				NumberOfSystemZones = info.NumberOfSystemZones;
				NumberOfCmzs = info.NumberOfCmzs;
				NumberOfSteps = info.NumberOfSteps;
				NumberOfParameters = info.NumberOfParameters;
				NumberOfStepsAndUserZones = info.NumberOfStepsAndUserZones;
			}
		}

		public async Task CheckForLicenseKey()
		{	
			try
			{
				HttpClient client = new HttpClient();
				client.DefaultRequestHeaders.Accept.Clear();
				client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
				client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded; charset=utf-8");

				string url = "https://license-service.example:8544/api/CheckLicenseKey/" + RequestId;

				HttpResponseMessage response = await client.GetAsync(url);

				// The body is read whatever the HTTP status is. An empty body deserializes to null
				// and the method ends without a message, while text that is not valid JSON throws
				// and is reported by the catch.
				string content = response.Content.ReadAsStringAsync().Result;
				LicenseKeyGenerateResponse responseObjectt = JsonConvert.DeserializeObject<LicenseKeyGenerateResponse>(content);

				if (responseObjectt != null)
				{
					// A service error takes priority over a missing key, and both cases return
					// without touching NumberOfLicensedTags, which keeps its old value.
					if (!string.IsNullOrEmpty(responseObjectt.Error))
					{
						_shellUiService.InformUserForError(string.Format(TargetSystemSettingsResource.BridelorTagsInfoViewModel_ErrorCheckLicense, responseObjectt.Error));
						return;
					}
					else if (string.IsNullOrEmpty(responseObjectt.LicenseKey))
					{
						_shellUiService.InformUserForWarning(string.Format(TargetSystemSettingsResource.BridelorTagsInfoViewModel_NoLicenseForRequestId, RequestId));
						return;
					}

					// Reached only with a non-empty key, and the count is rendered as text, so 250
					// becomes "250".
					NumberOfLicensedTags = responseObjectt.BridelorTagsLicensed.ToString();
				}
			}
			catch (Exception e)
			{
				// Network failures, timeouts and JSON errors all end here, with the exception
				// message included in the text.
				_shellUiService.InformUserForError(string.Format(TargetSystemSettingsResource.BridelorTagsInfoViewModel_ErrorGettingLicenseConnection, e.Message));
			}
		}
	}
}
