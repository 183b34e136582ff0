/*
 * Shows the third-party license text, imported once in the constructor from an application
 * resource into the rich text box. It supplies no buttons and ignores button clicks.
 */
namespace GarreZa.Pages.Licenses.View;

using System.Windows.Controls;
using Calsavex.Wpf.View;
using Telerik.Windows.Controls;
using Windows;

public partial class ThirdPartyLicensesView : ContainerWindowUserControl
{
    public ThirdPartyLicensesView() : base()
    {
        this.InitializeComponent();

        // Load the TXT document
        var formatProvider = new Telerik.Windows.Documents.FormatProviders.Txt.TxtFormatProvider();
        // The relative resource path is resolved against the application. The using declaration
        // disposes the stream when the constructor ends, after Import has read it.
        using var stream = System.Windows.Application.GetResourceStream(new System.Uri("Misc/ThirdPartyLicenses.txt", System.UriKind.Relative)).Stream;
        var document = formatProvider.Import(stream);
        m_rtbLicenses.Document = document;
    }

    #region ContainerWindowUserControl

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

    #endregion ContainerWindowUserControl
}
