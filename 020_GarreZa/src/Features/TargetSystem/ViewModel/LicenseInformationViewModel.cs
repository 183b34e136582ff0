/*
 * Shows the connection and license status of a target system. InitializeAsync unpacks the
 * connection settings and the stored target info from a tuple and shows the stored license key,
 * then tests the connection. On success it marks the state connected, shows the update button, and
 * reads the request ID, current key and validity flag from the PLC, which replace the stored
 * values. On failure it shows disconnected, clears the license state and hides the button.
 * TryReconnect reruns only the connection test and updates the state text and colour, without
 * reading license values or changing the button.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Media;
using GarreZa.Shell.View.Service;
using GarreZaStyling.Resources.Colors;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc.Ads;
using Calsavex.Connectivity.Plc.Opc;
using Calsavex.Modularization;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;

namespace GarreZa.Features.TargetSystem.ViewModel
{
	[RegisterViewModel]
	internal class LicenseInformationViewModel : ViewModelInitDataBase<(IConnectionSettings connectionSettings, TargetSystemInfoDto targetSystemSettings)>
	{
		/// <summary>
		/// Set in InitializeAsync and used by TryReconnect, which therefore needs initialization to
		/// have run first.
		/// </summary>
		private IConnectionSettings _connectionSettings;

		/// <summary>
		/// This text is shown until the first connection test finishes.
		/// </summary>
		private string _connectionState = TargetSystemSettingsResource.LicenseInformationView_Connecting;

		private Brush _connectionStateColor = BridelorBrushes.BridelorBrushForeground;

		/// <summary>
		/// Empty means unknown, and it is reset to empty whenever a connection test fails.
		/// </summary>
		private string _licenseState = string.Empty;

		private Brush _licenseStateColor = BridelorBrushes.BridelorBrushForeground;

		private string _deviceId = string.Empty;

		private string _currentLicenseKey = string.Empty;

		/// <summary>
		/// False until a successful test in InitializeAsync, and TryReconnect never changes it.
		/// </summary>
		private bool _isButtonUpdateVisible;

		private readonly IShellUiService _shellUiService;

		public string ConnectionState
		{
			get
			{
				return _connectionState;
			}
			set
			{
				if (!string.Equals(_connectionState, value, StringComparison.Ordinal))
				{
					_connectionState = value;
					OnPropertyChanged(WellKnownPropertyChanged.ConnectionState);
				}
			}
		}

		public Brush ConnectionStateColor
		{
			get
			{
				return _connectionStateColor;
			}
			set
			{
				// Brushes are WPF dependency objects and compare by reference, so assigning the
				// same shared brush again raises no notification.
				if (!Equals(_connectionStateColor, value))
				{
					_connectionStateColor = value;
					OnPropertyChanged(WellKnownPropertyChanged.ConnectionStateColor);
				}
			}
		}

		public string LicenseState
		{
			get
			{
				return _licenseState;
			}
			set
			{
				if (!string.Equals(_licenseState, value, StringComparison.Ordinal))
				{
					_licenseState = value;
					OnPropertyChanged(WellKnownPropertyChanged.LicenseState);
				}
			}
		}

		public Brush LicenseStateColor
		{
			get
			{
				return _licenseStateColor;
			}
			set
			{
				if (!Equals(_licenseStateColor, value))
				{
					_licenseStateColor = value;
					OnPropertyChanged(WellKnownPropertyChanged.LicenseStateColor);
				}
			}
		}

		public string DeviceId
		{
			get
			{
				return _deviceId;
			}
			set
			{
				if (!string.Equals(_deviceId, value, StringComparison.Ordinal))
				{
					_deviceId = value;
					OnPropertyChanged(WellKnownPropertyChanged.DeviceId);
				}
			}
		}

		public string CurrentLicenseKey
		{
			get
			{
				return _currentLicenseKey;
			}
			set
			{
				if (!string.Equals(_currentLicenseKey, value, StringComparison.Ordinal))
				{
					_currentLicenseKey = value;
					OnPropertyChanged(WellKnownPropertyChanged.CurrentLicenseKey);
				}
			}
		}

		public bool IsButtonUpdateVisible
		{
			get
			{
				return _isButtonUpdateVisible;
			}
			set
			{
				if (_isButtonUpdateVisible != value)
				{
					_isButtonUpdateVisible = value;
					OnPropertyChanged(WellKnownPropertyChanged.IsButtonUpdateVisible);
				}
			}
		}

		public LicenseInformationViewModel(IShellUiService shellUiService)
		{
			_shellUiService = shellUiService;
		}

		public override void Dispose()
		{
		}

		public override void Initialize()
		{
		}

		public override async Task InitializeAsync()
		{
			_connectionSettings = base.InitData.connectionSettings;
			// The stored key stays on display if the test fails or the PLC read throws, and a
			// successful read overwrites it.
			CurrentLicenseKey = base.InitData.targetSystemSettings.TargetLicenseKey;
			// Only ConnectionResponse.Ok counts as connected; any other response takes the
			// disconnected branch.
			ConnectionResult testResult = await ConnectionDiagnose.TestConnection(_connectionSettings);
			if (testResult.Response == ConnectionResponse.Ok)
			{
				ConnectionState = TargetSystemSettingsResource.LicenseInformationView_Connected;
				ConnectionStateColor = BridelorBrushes.BridelorBrushSuccess;
				// The button becomes visible as soon as the test passes, even if the reads that
				// follow fail.
				IsButtonUpdateVisible = true;
				try
				{
					if (_connectionSettings.ConnectionType.Equals(ConnectionType.OpcUa))
					{
						OpcUaReaderWriter opc = new OpcUaReaderWriter(_connectionSettings);
						await opc.Connect();
						DeviceId = opc.Read<string>("GVL_Global.strRequestID");
						CurrentLicenseKey = opc.Read<string>("GVL_Global.strLicenseKey");
						// The flag picks both text and colour: true gives Valid with the success
						// brush, and false gives NotValid with the validation brush.
						bool isLicenseOk = opc.Read<bool>("GVL_Global.xLicenseValid");
						LicenseState = (isLicenseOk ? TargetSystemSettingsResource.LicenseInformationView_Valid : TargetSystemSettingsResource.LicenseInformationView_NotValid);
						LicenseStateColor = ((!isLicenseOk) ? BridelorBrushes.BridelorBrushValidation : BridelorBrushes.BridelorBrushSuccess);
					}
					else if (_connectionSettings.ConnectionType.Equals(ConnectionType.Ads))
					{
						AdsReaderWriter ads = new AdsReaderWriter(_connectionSettings);
						await ads.Connect();
						DeviceId = ads.Read<string>("GVL_Global.strRequestID");
						CurrentLicenseKey = ads.Read<string>("GVL_Global.strLicenseKey");
						LicenseState = (ads.Read<bool>("GVL_Global.xLicenseValid") ? TargetSystemSettingsResource.LicenseInformationView_Valid : TargetSystemSettingsResource.LicenseInformationView_NotValid);
						bool isLicenseOk2 = ads.Read<bool>("GVL_Global.xLicenseValid");
						LicenseState = (isLicenseOk2 ? TargetSystemSettingsResource.LicenseInformationView_Valid : TargetSystemSettingsResource.LicenseInformationView_NotValid);
						LicenseStateColor = ((!isLicenseOk2) ? BridelorBrushes.BridelorBrushValidation : BridelorBrushes.BridelorBrushSuccess);
					}
				}
				catch (Exception)
				{
					// A failure in either branch keeps the values read before it, shows one
					// generic error, and leaves the state as Connected.
					_shellUiService.InformUserForError(TargetSystemSettingsResource.LicenseInformationViewModel_LicenseValuesCannotBeRead);
				}
			}
			else
			{
				// On this path CurrentLicenseKey keeps the stored key from the init data, and
				// DeviceId stays empty.
				ConnectionState = TargetSystemSettingsResource.LicenseInformationView_Disconnected;
				ConnectionStateColor = BridelorBrushes.BridelorBrushValidation;
				LicenseState = string.Empty;
				IsButtonUpdateVisible = false;
			}
		}

		internal async Task TryReconnect()
		{
			ConnectionState = TargetSystemSettingsResource.LicenseInformationView_Connecting;
			// The info brush marks the in-progress state during the delay.
			ConnectionStateColor = BridelorBrushes.BridelorBrushInfo;
			// The Connecting state stays visible for at least one second before the test runs.
			await Task.Delay(1000);
			// Uses the settings stored by InitializeAsync, which are still null if this is called
			// before initialization.
			ConnectionResult testResult = await ConnectionDiagnose.TestConnection(_connectionSettings);
			if (testResult.Response == ConnectionResponse.Ok)
			{
				ConnectionState = TargetSystemSettingsResource.LicenseInformationView_Connected;
				ConnectionStateColor = BridelorBrushes.BridelorBrushSuccess;
			}
			else
			{
				ConnectionState = TargetSystemSettingsResource.LicenseInformationView_Disconnected;
				ConnectionStateColor = BridelorBrushes.BridelorBrushValidation;
				// A failed test clears only the license text; the device ID and key keep their
				// last values.
				LicenseState = string.Empty;
			}
		}
	}
}
