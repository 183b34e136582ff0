/*
 * Backs the license-update dialog, forwarding each button click to an UpdateLicenseViewModel built
 * from the connection settings passed to the constructor. The Set License and Cancel buttons that
 * GetButtons declares for the window come back through OnButtonClicked. There, the license is
 * applied only when the key text box has no validation error, and the dialog result is set
 * afterwards. The save, close, reload and command hooks do nothing beyond clearing the
 * unsaved-changes flag on save.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Connectivity.Common;
using GarreZa.Features.TargetSystem.ViewModel;
using GarreZa.Windows;
using GarreZa.Shell.View.Editor;

namespace GarreZa.Features.TargetSystem.View
{
	public partial class UpdateLicenseView : ContainerWindowUserControl
	{
		/// <summary>
		/// Assigned in the constructor, and every handler below forwards to it.
		/// </summary>
		private readonly UpdateLicenseViewModel _vm;

		/// <summary>
		/// GetButtons registers this identifier and OnButtonClicked compares incoming actions
		/// against it, so the two always refer to the same value.
		/// </summary>
		public static UiActionId ButtonSetLicenseClicked
		{
			get;
		} = new UiActionId(Guid.Parse("532420ee-5565-4939-bac3-f32de483c324"));


		public UpdateLicenseView(IConnectionSettings settings)
		{
			InitializeComponent();
			_vm = Initialize<UpdateLicenseViewModel, IConnectionSettings>(settings);
		}

		private async void ButtonGenerateLicenseKey_Click(object sender, RoutedEventArgs e)
		{
			// The code check finishes before key generation starts.
			await _vm.CheckAllCodes(RichTextBoxCodeCheck, TextBoxCodes);
			await _vm.GenerateLicenseKey();
		}

		private async void ButtonCheckAllCodes_Click(object sender, RoutedEventArgs e)
		{
			await _vm.CheckAllCodes(RichTextBoxCodeCheck, TextBoxCodes);
		}

		private async void RadButtonCheckForLicenseKey_Click(object sender, RoutedEventArgs e)
		{
			await _vm.CheckForLicenseKey();
		}

		private void RadDropDownButtonGetLicenseFromActivationCodes_Click(object sender, RoutedEventArgs e)
		{
			// Each click flips the panel flag, so two clicks return it to its first state.
			_vm.ActivationCodesPanelVisibility = !_vm.ActivationCodesPanelVisibility;
		}

		public override async void OnButtonClicked(UiActionEventArgs args)
		{
			if (args.UiAction.Equals(ButtonSetLicenseClicked))
			{
				// A key box with a validation error makes the click do nothing, and the dialog
				// stays open until the key is corrected.
				if (!Validation.GetHasError(TextBoxLicenseKey))
				{
					await _vm.SetLicense();
					// Reached only after SetLicense has completed without throwing.
					WindowBehavior.DialogResult = true;
				}
			}
			else if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
			{
				WindowBehavior.DialogResult = false;
			}
		}

		public override IEnumerable<WindowButtonConfig> GetButtons()
		{
			return new List<WindowButtonConfig>
			{
				WindowButtonConfig.Create(ButtonSetLicenseClicked, TargetSystemSettingsResource.UpdateLicenseView_SetLicense, TargetSystemSettingsResource.UpdateLicenseView_SetLicense),
				WindowButtonConfig.Cancel()
			};
		}

		public override Task OnSaveAsync()
		{
			// Nothing is written here; saving only clears the unsaved-changes flag.
			HasUnsavedChanges = false;
			return Task.CompletedTask;
		}

		public override Task OnClosedAsync()
		{
			return Task.CompletedTask;
		}

		public override Task ReloadAsync()
		{
			return Task.CompletedTask;
		}

		public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
		{
			// No editor commands are handled, and every command gets an empty response.
			return Task.FromResult(EditorCommandResponse.Empty());
		}
	}
}
