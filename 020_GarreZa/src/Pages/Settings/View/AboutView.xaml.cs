/*
 * Fills an about panel with product name and version text from Global.CurrentAppVersion, plus a
 * build-time string read from a text resource bundled with the application. The panel supplies no
 * window buttons and ignores button and close events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using GarreZa.Pages.Settings.ViewModel;
using GarreZa.Windows;

namespace GarreZa.Pages.Settings.View
{
	/// <summary>
	///     Interaction logic for AboutView.xaml
	/// </summary>
	public partial class AboutView : ContainerWindowUserControl
	{
	
		public AboutView()
		{
			InitializeComponent();

			Initialize<AboutViewModel>();
			var assembly = GetType().Assembly;

            // A nonzero Build number is shown as a service pack: Major 3, Build 2, Revision 145
            // gives "GarreZa 3 SP2". With Build 0 the SP part is dropped.
            if (Global.CurrentAppVersion.Build > 0)
            {
                TextBlockStudio.Text = $"GarreZa {Global.CurrentAppVersion.Major} SP{Global.CurrentAppVersion.Build}";
                TextBlockVersion.Text =
                $"Version {Global.CurrentAppVersion.Major} SP{Global.CurrentAppVersion.Build} (build {Global.CurrentAppVersion.Revision}, build time: {GetBuildDate(assembly).ToString()})";
            }
            else
            {
                TextBlockStudio.Text = $"GarreZa {Global.CurrentAppVersion.Major}";
                TextBlockVersion.Text =
                $"Version {Global.CurrentAppVersion.Major} (build {Global.CurrentAppVersion.Revision}, build time: {GetBuildDate(assembly).ToString()})";
            }
           
		}

		public string GetBuildDate(Assembly assembly)
		{
			// Any failure, such as a missing resource, returns an empty string, so the version
			// line then ends with "build time: )".
			try
			{
				var uri = new Uri(@"Misc/BuildDate.txt", UriKind.Relative);
				var resource = Application.GetResourceStream(uri);
				var reader = new StreamReader(resource.Stream);
				var assemblyBuildDateText = reader.ReadToEnd();
				return assemblyBuildDateText.Trim();
			}
			catch
			{
				return "";
			}
		}

		public override IEnumerable<WindowButtonConfig> GetButtons()
		{
			var buttons = new List<WindowButtonConfig>();

			return buttons;
		}

		public override void OnButtonClicked(UiActionEventArgs args)
		{
		}

		public override void OnClosed()
		{
		}
	}
}
