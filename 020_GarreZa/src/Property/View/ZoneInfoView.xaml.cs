/*
 * Reports an edit in the zone name text box as a ZoneName change once the binding has written the
 * text to its source.
 */
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Property.View;

/// <summary>
/// Interaction logic for ZoneInfoView.xaml
/// </summary>
public partial class ZoneInfoView : PropertyUserControl
{   
    public ZoneInfoView()
    {
        InitializeComponent();
    }

    private void NameTextBox_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
    {
        if (Item == null)
            return;

        // If the Item's value is not ZoneInfoData, nothing is raised.
        ZoneInfoData? info = Item.Value as ZoneInfoData;
        if (info != null)
        {
            // Only NewValue is set, so OldValue keeps its default.
            RaiseItemChangedEvent(new PropertyEditEndedEventArgs()
            {
                NewValue = info.ZoneName,
                PropertyName = "ZoneName",
            });
        }
    }
}
