/*
 * Collects a license key typed or pasted as text in a dialog and returns it through LicenseString.
 * Pasted text has its line breaks stripped before it reaches the text box. OK copies the box's
 * text into LicenseString before closing with a true dialog result, so the caller reads the
 * property only after ShowDialog returns true.
 */
using System.ComponentModel;
using System.Net.Http;
using System.Windows;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Bridelor.Core;
using Bridelor.Core.Product;
using GarreZa.Pages.Licenses.ViewModel;
using GarreZa.Settings.Service;
using GarreZa.Windows;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Licenses.View;

public partial class ProductLicenseStringView : ContainerWindowUserControl
{
    public string LicenseString { get; set; }

    public ProductLicenseStringView()
    {
        InitializeComponent();
        Initialize<ProductLicenseStringViewModel>();
        DataObject.AddPastingHandler(TextBoxLicenseString, OnPasting);
    }

    /// <summary>
    /// Only pastes that carry text are rewritten. For those, the pasted string loses every
    /// Environment.NewLine sequence, so a key wrapped over several lines such as "AB\r\nCD" arrives
    /// as "ABCD".
    /// </summary>
    private void OnPasting(object sender, DataObjectPastingEventArgs e)
    {
        var isText = e.SourceDataObject.GetDataPresent(DataFormats.Text, true);
        if (!isText) return;

        var value = e.DataObject.GetData(typeof(string)) as string;
        var stringWithNoLineBreaks = value.Replace(Environment.NewLine, string.Empty);

        var dataObject = new DataObject();
        dataObject.SetData(DataFormats.Text, stringWithNoLineBreaks);
        e.DataObject = dataObject;
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            LicenseString = TextBoxLicenseString.Text;
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }
        else if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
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
}
