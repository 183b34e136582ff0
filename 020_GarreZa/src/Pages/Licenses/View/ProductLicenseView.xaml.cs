/*
 * Shows the installed product license and installs new ones from a .bin file, from pasted text or
 * from a requested trial key. Every install path ends in SetLicenseKey, which decrypts the key and
 * picks a trial or full path by its expiration date. It checks the key, stores it through
 * LicensingHelper and asks a licensing web service to activate it, then fills the same four text
 * blocks that OnLoaded fills. SetLicenseKey throws when the key cannot be decrypted, so each
 * caller wraps it in try/catch and resets the wait cursor in finally.
 */
using System.ComponentModel;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Bridelor.Core;
using Bridelor.Core.Product;
using GarreZa.Helper;
using GarreZa.Pages.Licenses.ViewModel;
using GarreZa.Settings.Service;
using GarreZa.Windows;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Licenses.View;

public partial class ProductLicenseView : ContainerWindowUserControl
{

    private readonly ILog _log = Log.Create<ProductLicenseView>();
    /// <summary>
    /// Counts releases on the text block handled by TextBlock_MouseLeftButtonUp. It lives as long
    /// as the view and goes back to 0 each time it reaches 5.
    /// </summary>
    private int clickCounter = 0; 

    public ProductLicenseView()
    {
        InitializeComponent();
        Initialize<ProductLicenseViewModel>();
    }

    /// <summary>
    /// Only the OK id closes the window, with a true result; any other id is ignored here.
    /// </summary>
    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.ButtonId == WellKnownUiActionEvents.ButtonOkClicked)
        {
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }
    }
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        try
        {
            Cursor = Cursors.Wait;
            LicensingHelper.CheckLicense();
            // The text blocks are filled only when a product key is present and its StartDate is
            // later than DateTime.MinValue; otherwise they keep what the markup gives them.
            if (Global.ProductKey != null && Global.ProductKey.StartDate > DateTime.MinValue)
            {
                TextBlockProductLevel.Text = Global.ProductKey.Level.ToString();
                TextBlockLicensedTo.Text = Global.ProductKey.LicensedTo.ToString();
                TextBlockExpirationDate.Text = Global.ProductKey.ExpirationDate.ToString();
                TextBlockExpirationVersion.Text = Global.ProductKey.VersionValidTo.ToString();
            }
        }
        catch (Exception exception)
        {
            // Any failure, including one from LicensingHelper.CheckLicense, is shown and logged,
            // and the view still finishes loading.
            BridelorMessageBox.ShowErrorMessageToConfirm("An error is occurred while loading product license binary file! Message: " + exception.Message);
            _log.Error($"Error in {nameof(OnLoaded)}", exception);
        }
        finally
        {
            Cursor = null;
        }
    }

    private void RadButtonSetLicenseKey_Click(object sender, RadRoutedEventArgs e)
    {
        RadDropDownButtonInstallLicense.IsOpen = false;
        var dlg = new RadOpenFileDialog();
        dlg.DefaultExt = "bin";
        dlg.Filter = "Binary file (*.bin)|*.bin";
        dlg.Multiselect = false;
        dlg.Header = "Select Product License File";
        dlg.Owner = this;
        try
        {
            // Only a confirmed selection is read. The whole file is taken as the key text and
            // passed unchanged to SetLicenseKey, and its exceptions, including the one for an
            // undecryptable key, land in the catch below.
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                Cursor = Cursors.Wait;
                StreamReader sr = new StreamReader(dlg.FileName);
                string key = sr.ReadToEnd();
                SetLicenseKey(key);
            }
        }
        catch (Exception exception)
        {
            BridelorMessageBox.ShowErrorMessageToConfirm("An error is occurred while loading product license binary file! Message: " + exception.Message);
            _log.Error($"Error in {nameof(RadButtonSetLicenseKey_Click)}", exception);
        }
        finally
        {
            Cursor = null;
        }
    }

    /// <summary>
    /// A key whose ExpirationDate falls within the first 1000 days after DateTime.MinValue takes
    /// the trial path; every other key takes the full path. Activation failures are handled inside
    /// this method. A key that decrypts to null, or whose StartDate is not after DateTime.MinValue,
    /// makes the method throw to its caller.
    /// </summary>
    private void SetLicenseKey(string key)
    {
        var productKey = BridelorCreatorProductKeyHelper.DecryptProductKey(key);
        if (productKey != null && productKey.StartDate > DateTime.MinValue)
        {
            // Example: a key that expires 200 days after DateTime.MinValue counts as a trial,
            // while an expiration in the current century takes the else branch.
            if (productKey.ExpirationDate < DateTime.MinValue.AddDays(1000))
            {
                //trial version
                if(!ConnectionHelper.HasInternetConnection())
                { 
                    BridelorMessageBox.ShowAlertMessage("No internet connection. Cannot activate trial period license.");
                    return;
                }
                string convert = productKey.ID.ToString() + "-" + Global.CurrentAppVersion?.ToString();
                string url = "https://licensing.example/api/ActivateProductKeyTrailPeriod/" + convert;
                 
                try
                {
                    var client = new HttpClient();
                    var task = client.GetAsync(url);
                    var key_activation = task.Result.Content.ReadAsStringAsync().Result;

                    // The service replies either with a status word or with a new key. "activated"
                    // and "locked" both clear the stored license and stop; any other reply is
                    // taken as the activated key.
                    if (key_activation == "activated")
                    {
                        // Product key has already been used!
                        LicensingHelper.ResetLicenseRegistry();
                        BridelorMessageBox.ShowAlertMessage("This license has already been activated!" + Environment.NewLine + "Please contact your Bridelor sales team for a new license.");
                        return;
                    }
                    else if (key_activation == "locked")
                    {
                        LicensingHelper.ResetLicenseRegistry();
                        BridelorMessageBox.ShowAlertMessage("This product license has been locked!" + Environment.NewLine + "Please contact your Bridelor sales team for a new license.");
                        return;
                    }
                    // The reply replaces the original key: it is stored, decrypted again, and that
                    // decrypted key is what the text blocks show.
                    key = key_activation;
                    LicensingHelper.SetLicenseRegistry(key_activation);
                    productKey = BridelorCreatorProductKeyHelper.DecryptProductKey(key_activation);
                    TextBlockProductLevel.Text = productKey.Level.ToString();
                    TextBlockLicensedTo.Text = productKey.LicensedTo.ToString();
                    TextBlockExpirationDate.Text = productKey.ExpirationDate.ToString();
                    TextBlockExpirationVersion.Text = productKey.VersionValidTo.ToString();
                    BridelorMessageBox.ShowInfoMessage(
                        $"Successfully installed new product trial license! {Environment.NewLine}{Environment.NewLine} " +
                        $"The expiration Date is the {TextBlockExpirationDate.Text}");
                }
                catch (Exception exception) 
                {
                    // Errors on the trial path are tracked and reported here and not rethrown, so
                    // callers see a normal return.
                    Telemetry.TrackException(exception);
                    BridelorMessageBox.ShowInfoMessage($"Error occurred while set license key!{Environment.NewLine}{Environment.NewLine}Type: {exception.GetType()}{Environment.NewLine}Message: {exception.Message}");
                }
            }
            else
            {
                // The check uses local DateTime.Now, and an expired key is rejected before
                // anything is stored.
                if (productKey.ExpirationDate < DateTime.Now)
                {
                    BridelorMessageBox.ShowAlertMessage($"This product license is already expired on {productKey.ExpirationDate}!{Environment.NewLine}Please contact your BRIDELOR sales team for a new license.");
                    return;
                }

                if (Version.Parse(productKey.VersionValidTo) != Version.Parse("9.9.9.9") &&
                    Version.Parse(productKey.VersionValidTo) < Global.CurrentAppVersion)
                {
                    BridelorMessageBox.ShowAlertMessage($"This product license is only valid to version {Version.Parse(productKey.VersionValidTo)}!{Environment.NewLine}Please contact your BRIDELOR sales team for a new license.");
                    return;
                }
                 
                // The full key is stored before activation is attempted, so it stays stored
                // through every failure below. Only a reply of 99 removes it again.
                LicensingHelper.SetLicenseRegistry(key);

                string convert = productKey.ID.ToString() + "-" + Global.CurrentAppVersion?.ToString();
                string url = "https://licensing.example/api/ActivateProductKey/" + convert;

                try
                {
                    var client = new HttpClient();
                    var task = client.GetAsync(url);

                    var key_activation = task.Result.Content.ReadAsStringAsync().Result;

                    int value;
                    // Only a reply that parses as the integer 99 clears the stored license; any
                    // other reply, numeric or not, lets the install finish.
                    if (int.TryParse(key_activation, out value))
                    {
                        if (value == 99)
                        {
                            LicensingHelper.ResetLicenseRegistry();
                            BridelorMessageBox.ShowAlertMessage("This product license has been locked!" + Environment.NewLine + "Please contact your Bridelor sales team for a new license.");
                            return;
                        }
                    }
                }
                catch(Exception exception)
                { 

                    // A failure whose inner exception is exactly HttpRequestException, as .Result
                    // wraps a failed request, is only tracked, and the install goes on to the
                    // success message. Any other failure is tracked and shown, and ends the method
                    // without updating the text blocks.
                    if (exception.InnerException != null && exception.InnerException.GetType() == typeof(HttpRequestException))
                    {
                        Telemetry.TrackException(exception);
                    }
                    else
                    { 
                        Telemetry.TrackException(exception); 
                       
                        BridelorMessageBox.ShowInfoMessage($"Error occurred while set license key!{Environment.NewLine}{Environment.NewLine}Type: {exception.GetType()}{Environment.NewLine}Message: {exception.Message}");
                        return;
                    }
                }

                TextBlockProductLevel.Text = productKey.Level.ToString();
                TextBlockLicensedTo.Text = productKey.LicensedTo.ToString();
                TextBlockExpirationDate.Text = productKey.ExpirationDate.ToString();
                TextBlockExpirationVersion.Text = productKey.VersionValidTo.ToString();
                BridelorMessageBox.ShowInfoMessage("Successfully installed new product license! " + Environment.NewLine + Environment.NewLine);
            }
        }
        else
        {
            throw new Exception("Error occurred while decrypting product key. ProductKeyData is null.");
        }
    }
    /// <summary>
    /// The event is tracked only after the browser call returns. Any failure is logged and not
    /// shown to the user.
    /// </summary>
    private void RadButtonShop_Click(object sender, RoutedEventArgs e)
    { 
        try
        {
            ProcessExecutor.OpenBrowserLink( "https://shop.example/");
            Telemetry.TrackEvent("Bridelor Shop clicked");
        }
        catch (Exception exception)
        {
            _log.Error($"Error in {nameof(RadButtonShop_Click)}", exception);
        }
    }

    /// <summary>
    /// Asks for the key as text in a ProductLicenseStringView hosted with OK and Cancel buttons,
    /// and installs LicenseString only when the dialog returns true. Failures here are shown but
    /// not logged, unlike the file path.
    /// </summary>
    private void RadButtonSetLicenseKeyFromText_Click(object sender, RadRoutedEventArgs e)
    {
        RadDropDownButtonInstallLicense.IsOpen = false;
        var content = new ProductLicenseStringView();
        var config = ContainerWindowConfig.DefaultWithOkCancelButton(LicensesResource
            .ProductLicenseStringView_PageHeader);
        var wnd = new ContainerWindow(config, content);
        wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        try
        {
            if (wnd.ShowDialog().GetValueOrDefault())
            {
                Cursor = Cursors.Wait;
                SetLicenseKey(content.LicenseString);
            }
        }
        catch (Exception exception)
        {
            BridelorMessageBox.ShowErrorMessageToConfirm("An error is occurred while loading product license from string!" + Environment.NewLine +
                                                      "Please check your product key string and try again." + Environment.NewLine + Environment.NewLine +
                                                      "Message: " + exception.Message);
        }
        finally
        {
            Cursor = null;
        }
    }

    private void RadButtonStoreCtrlX_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            ProcessExecutor.OpenBrowserLink("https://ctrlx-automation.com/ctrlx-store");
            Telemetry.TrackEvent("CtrlX Store clicked");
        }
        catch (Exception exception)
        {
             _log.Error($"Error in {nameof(RadButtonStoreCtrlX_Click)}", exception);
        }
    }
    /// <summary>
    /// Every fifth release reveals StackPanelVersion: releases 1 to 4 do nothing, and release 5
    /// shows the panel and resets the count. Nothing here hides it again.
    /// </summary>
    private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        clickCounter++;
        if(clickCounter >= 5)
        {
            clickCounter = 0;
            StackPanelVersion.Visibility = Visibility.Visible;
        }
    }
    private void TextBlockProductLevel_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // Only the third click of a rapid multi-click opens the confirmation. The reset itself
        // waits for the dialog's Closed callback.
        if (e.ClickCount == 3)
        {
            var dlg = new DialogParameters
            {
                Content = new TextBlock()
                {
                    Text = "Are you sure to reset the current installed product license! " +
                           "After this you will need your product license key to reactivate Bridelor Studio.",
                    TextWrapping = TextWrapping.Wrap,
                    Width = 350
                },
                Owner = this,
                Header = "Reset Product License",
                Closed = ResetProductLicense_OnClosed
            };

            RadWindow.Confirm(dlg);
        }
    }

    /// <summary>
    /// Clears the stored license only when the confirmation closed with a true result.
    /// Global.ProductKey and the shown text blocks are left as they are, and the message asks for a
    /// restart.
    /// </summary>
    private void ResetProductLicense_OnClosed(object? sender, WindowClosedEventArgs e)
    {
        if (e.DialogResult.GetValueOrDefault())
        {
            try
            {
                LicensingHelper.ResetLicenseRegistry();
                BridelorMessageBox.ShowInfoMessage($"Successfully reset product license! Please restart application to take affect. " + Environment.NewLine + Environment.NewLine);
            }
            catch (Exception exception)
            {
                BridelorMessageBox.ShowInfoMessage($"Error occurred while reset license key!{Environment.NewLine}{Environment.NewLine}Type: {exception.GetType()}{Environment.NewLine}Message: {exception.Message}");
            }
        }
    }

    /// <summary>
    /// Leaves DialogResult untouched, unlike the two other license views, which set it to false
    /// here.
    /// </summary>
    public override void OnClosed()
    {
    }

    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        List<WindowButtonConfig> buttonConfigs = new();
        return buttonConfigs;
    }

    /// <summary>
    /// The wait cursor covers only the building of the window. It is set again once the dialog
    /// returns true.
    /// </summary>
    private void RadButtonRequestTrailLicense_Click(object sender, RoutedEventArgs e)
    {

        Cursor = Cursors.Wait;
        var config = ContainerWindowConfig.DefaultWithOkButton(LicensesResource
            .RequestTrailLicenseView_Header);
        var content = new RequestTrailLicenseView();
        var wnd = new ContainerWindow(config, content);
        wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        Cursor = null;
        if (wnd.ShowDialog().GetValueOrDefault())
        {
            try
            {
                Cursor = Cursors.Wait;
                // A key is installed only when the request view stored one longer than 10
                // characters; empty or shorter values are skipped without a message.
                if(!string.IsNullOrEmpty(content.EncryptedLicenseKey) && content.EncryptedLicenseKey.Length > 10)
                {
                    SetLicenseKey(content.EncryptedLicenseKey);

                    // The contact note is added whenever SetLicenseKey returns without throwing,
                    // including its returns after an alert. It is skipped when SetLicenseKey
                    // throws.
                    BridelorDb.AddHubspotNoteToCurrentTrailContact("Bridelor Studio: trial license installed");
                }
            }
            catch (Exception exception)
            {
                BridelorMessageBox.ShowErrorMessageToConfirm($"An error is occurred while set product license!{Environment.NewLine}{Environment.NewLine}Please try again in a few moments.{Environment.NewLine}{Environment.NewLine}Message: " + exception.Message);
                 
            }
            finally
            {
                Cursor = null;
            }
        }
    }
}
