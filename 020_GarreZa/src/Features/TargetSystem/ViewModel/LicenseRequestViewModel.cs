/*
 * Collects contact details for a license request and hands them to the email client.
 * InitializeAsync takes the device ID from the init data, keeping a placeholder and logging an
 * error when it is null or empty. It then loads previously saved contact details from UI storage.
 * SendEmail builds a plain-text body containing the application version, the device ID and each
 * contact field, then opens the email client with it. SaveViewSnapshot writes the details back
 * under the same storage key, so InitializeAsync can load them on the next open.
 */
using System;
using System.IO;
using System.Reflection;
using Calsavex.Modularization;
using Calsavex.Logging;
using Calsavex.Wpf.Services;
using Calsavex.Wpf.ViewModel;
using GarreZa.Features.TargetSystem.Model;
using GarreZa.Helper;
using System.Threading.Tasks;
using GarreZa.Shell.View.Service;
using GarreZaStyling.Resources.Colors;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc.Ads;
using Calsavex.Connectivity.Plc.Opc;
using GarreZa;
using Microsoft.Win32;
using System.Text;

namespace GarreZa.Features.TargetSystem.ViewModel
{
	[RegisterViewModel]
	internal class LicenseRequestViewModel : ViewModelInitDataBase<string>
	{
		private ContactDetails _contactDetails = new ContactDetails();

		private readonly ILog _log = Log.Create<LicenseRequestViewModel>();

		/// <summary>
		/// This resource placeholder appears in the email when no device ID was passed.
		/// </summary>
		private string _deviceId = TargetSystemSettingsResource.LicenseRequestView_NoDeviceId;

		/// <summary>
		/// Load and save both use this key, so changing it would orphan details that were saved
		/// earlier.
		/// </summary>
		private UIStorageItemId _storageKeyContactDetails = new UIStorageItemId(Guid.Parse("9f141858-6781-437c-95a8-2f0ab9a0b834"));

		public ContactDetails ContactDetails
		{
			get
			{
				return _contactDetails;
			}
			set
			{
				if (!Equals(_contactDetails, value))
				{
					_contactDetails = value;
					OnPropertyChanged(WellKnownPropertyChanged.ContactDetails);
				}
			}
		}

		public override void Dispose()
		{
		}

		public override void Initialize()
		{
		}

		public override Task InitializeAsync()
		{
			if (string.IsNullOrEmpty(base.InitData))
			{
				_log.Error("DeviceId is missing");
			}
			else
			{
				_deviceId = base.InitData;
			}
			// Replaces the empty default with the object from storage, passing the current
			// instance as the second argument, and notifies only if the returned object differs.
			ContactDetails = base.Storage.Get(_storageKeyContactDetails, ContactDetails);
			return Task.CompletedTask;
		}

		internal void SendEmail()
		{
			try
			{
				string minelinGarreZaVersion2 = TargetSystemSettingsResource.LicenseRequestView_ErrorWhileGettingVersion;
				Type type = GetType();
				Assembly assembly = type.Assembly;
				// Reads this assembly's file version attribute; if the attribute is absent,
				// indexing [0] throws and the catch logs the error.
				AssemblyFileVersionAttribute[] customAttributes = (AssemblyFileVersionAttribute[])assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), inherit: true);
				Global.CurrentAppVersion = Version.Parse(customAttributes[0].Version);
				minelinGarreZaVersion2 = $"{Global.CurrentAppVersion.Major}.{Global.CurrentAppVersion.Minor} (build {Global.CurrentAppVersion.Revision})";
				StringBuilder builder = new StringBuilder();
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_GarreZaVersion + minelinGarreZaVersion2);
				builder.AppendLine();
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_LicenseDeviceId + _deviceId);
				builder.AppendLine();
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_EmailIntro);
				builder.AppendLine();
				// Each field is appended as "label: value", and a null field leaves just "label:
				// ".
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_FirstName + ": " + ContactDetails.FirstName);
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_LastName + ": " + ContactDetails.LastName);
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_Email + ": " + ContactDetails.EmailAddress);
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_TelephoneNumber + ": " + ContactDetails.TelephoneNumber);
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_Company + ": " + ContactDetails.Company);
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_Address + ": " + ContactDetails.Address);
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_Town + ": " + ContactDetails.Town);
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_PostalCode + ": " + ContactDetails.PostalCode);
				builder.AppendLine(TargetSystemSettingsResource.LicenseRequestView_Country + ": " + ContactDetails.Country);
				ProcessExecutor.OpenEmailClientToBridelorSupport(TargetSystemSettingsResource.LicenseRequestView_EmaiSubject, builder.ToString());
			}
			catch (Exception ex)
			{
				// Failures are only logged, and the user gets no message.
				_log.Error($"Error in {new Action(SendEmail)}", ex);
			}
		}

		internal void SaveViewSnapshot()
		{
			// Stores the current details object under the shared key, which InitializeAsync reads
			// back.
			base.Storage.Set(_storageKeyContactDetails, ContactDetails);
		}
	}
}
