/*
 * Requests a trial license key from a licensing web service for an email address and returns it
 * through EncryptedLicenseKey. The address is prefilled from app settings and saved back to them
 * on OK and on a successful request. The request button is enabled only while the address passes a
 * simple shape check. A successful request stores the key and closes the window with a true
 * result, which the opening view takes as the signal to install it.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using Calsavex.AppFactory;
using Bridelor.Core;
using GarreZa.Helper;
using GarreZa.Pages.Licenses.ViewModel;
using GarreZa.Settings.Service;
using GarreZa.Windows;
using Telerik.Windows.Controls.Data;

namespace GarreZa.Pages.Licenses.View;

public partial class RequestTrailLicenseView : ContainerWindowUserControl
{
    public string EncryptedLicenseKey { get; set; }
    private IAppSettingsService? _settingsService;

    public RequestTrailLicenseView()
    {
        InitializeComponent();
        Initialize<SendLicenseRequestViewModel>();

        _settingsService = AppServices.GetService<IAppSettingsService>();

        // Setting the saved address raises TextChanged, so the request button's enabled state
        // matches the address from the start.
        TextBoxEmailAddress.Text = _settingsService.LoadedAppSettings.TrailEmailAddress; 
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        // OK saves the typed address even when no key was requested and closes with a true result;
        // EncryptedLicenseKey then keeps whatever it already held.
        if (args.ButtonId == WellKnownUiActionEvents.ButtonOkClicked)
        {
            _settingsService.LoadedAppSettings.TrailEmailAddress = TextBoxEmailAddress.Text;
            _settingsService.SaveAppSettings();
             
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }
    }

    public override void OnClosed()
    {
        WindowBehavior.DialogResult = false;
    }

    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        List<WindowButtonConfig> buttonConfigs = new();
        return buttonConfigs;
    }

    /// <summary>
    /// Posts the address and the running app version as JSON, reads the body as text and
    /// deserializes it into TrailLicenseKeyResponse. A non-empty Error keeps the window open with
    /// an alert; otherwise the key is kept for the caller.
    /// </summary>
    private async void RadButtonRequestTrail_Click(object sender, RoutedEventArgs e)
    {
        Cursor = Cursors.Wait;

        string emailAddress = TextBoxEmailAddress.Text;

        try
        {
            var client = new HttpClient();
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
            client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded; charset=utf-8");

            var request = new TrailLicenseKeyRequest();
            request.EmailAddress = emailAddress;
            request.GarreZaVersion = Global.CurrentAppVersion.ToString();

            string uri = "https://licensing.example/api/TrailLicenseKey";
            var response = await client.PostAsJsonAsync(uri, request);
            var cont = response.Content.ReadAsStringAsync().Result;

            TrailLicenseKeyResponse result = JsonConvert.DeserializeObject<TrailLicenseKeyResponse>(cont);

            if (!string.IsNullOrEmpty(result.Error))
            {
                // Errors that end in "(ID: 2)" after trimming get the not-registered message; any
                // other error text is shown as received.
                if (result.Error.Trim().EndsWith("(ID: 2)"))
                {
                    BridelorMessageBox.ShowAlertMessage("The email address is not registered yet. Please use \"Request Trial License\" button to register your email address.", this);
                }
                else
                {
                    BridelorMessageBox.ShowAlertMessage("An error occurred while requesting a trial license key! " + Environment.NewLine +
                                                        Environment.NewLine + "Message: " + result.Error, this);
                }
            }
            else
            {
                EncryptedLicenseKey = result.LicenseKey;
                _settingsService.LoadedAppSettings.TrailEmailAddress = TextBoxEmailAddress.Text;
                _settingsService.SaveAppSettings();

                BridelorMessageBox.ShowSuccessMessage("Successfully requested trial license key! This key will be installed now.", this);

                WindowBehavior.DialogResult = true;
                WindowBehavior.Close();
            }
        }
        catch (Exception exception)
        {
            // Network failures, an unreadable body and a null deserialization result all end up
            // here and leave the window open.
            BridelorMessageBox.ShowErrorMessageToConfirm("An error is occurred while get the license key! Please try again and be sure to have an active internet connection. "
                                                    +  Environment.NewLine + Environment.NewLine + "Message: " + exception.Message, this);
        }
        finally
        {
            Cursor = null;
        }
         
    }

    private void RadButtonTrailLicenseOnlineForm_Click(object sender, RoutedEventArgs e)
    {
        ProcessExecutor.OpenBrowserLink("https://www.product.example/de/testlizenz");
    }

    private void TextBoxEmailAddress_TextChanged(object sender, TextChangedEventArgs e)
    {
          if(TextBoxEmailAddress.Text.Length > 4 && TextBoxEmailAddress.Text.Contains("@") && TextBoxEmailAddress.Text.Contains("."))
            RadButtonRequestTrail.IsEnabled = true;
        else
            RadButtonRequestTrail.IsEnabled = false;
    }
}
