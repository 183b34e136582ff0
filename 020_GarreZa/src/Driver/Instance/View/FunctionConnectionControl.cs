/*
 * Shows one function connection point as a row with its name, a state label, and add, delete and
 * link buttons. Update stores the given info and takes its connection point id. It then sets the
 * text, colour and button states from the IsConnected, IsLinked and MappingType values. Each
 * button click raises its matching event with the last stored info, so listeners learn which
 * connection point was acted on.
 */
using System.Windows;
using System.Windows.Media;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Driver.Instance.View;

public partial class FunctionConnectionControl
{
    public FunctionConnectionControl()
    {
        InitializeComponent();
    }

    public FunctionConnectionPointId Id { get; private set; }

    /// <summary>
    /// Starts as a new empty info, so a click before the first Update still passes a non-null
    /// value.
    /// </summary>
    private FunctionConnectionControlInfo _info = new();

    internal event EventHandler<FunctionConnectionControlInfo>? ItemAddClick;
    internal event EventHandler<FunctionConnectionControlInfo>? ItemRemoveClick;
    internal event EventHandler<FunctionConnectionControlInfo>? ItemLinkClick;
       
    internal void Update(FunctionConnectionControlInfo info)
    {
        _info = info;
        Id = info.ConnectionPointId;
        // A point counts as linked only when it is also connected. A point that is linked but not
        // connected falls through to "not used".
        if (info.IsConnected && info.IsLinked)
        {
            TextBlockState.Text = FunctionResource.FunctionConnectionControl_InUseAndConnected;
            TextBlockState.Foreground = Brushes.Green;
        }
        else if (info.IsConnected)
        {
            TextBlockState.Text = FunctionResource.FunctionConnectionControl_InUse;
            TextBlockState.Foreground = Brushes.Green;
        }
        else
        {
            TextBlockState.Text = FunctionResource.FunctionConnectionControl_NotUsed;
            TextBlockState.Foreground = Brushes.Gray;
        }

        // Add and delete are exclusive: add works only while the point is unconnected, and delete
        // only while it is connected.
        ButtonAdd.IsEnabled = !info.IsConnected;
        ButtonDelete.IsEnabled = info.IsConnected;
        TextBlockName.Text = info.Name;
        // The link button shows only for parameter mappings and is usable only once connected.
        var showLink = info.MappingType == FunctionConnectionPointMappingItemType.Parameter;
        ButtonLink.Visibility = showLink ? Visibility.Visible : Visibility.Collapsed;
        ButtonLink.IsEnabled = info.IsConnected;
    }

    private void ButtonAdd_Click(object sender, RoutedEventArgs e)
    {
        // The sender passed on is the clicked button, not this control, so listeners should
        // identify the point by the info.
        ItemAddClick?.Invoke(sender, _info);
    }

    private void ButtonDelete_Click(object sender, RoutedEventArgs e)
    {
        ItemRemoveClick?.Invoke(sender, _info);
    }

    private void ButtonLink_Click(object sender, RoutedEventArgs e)
    {
        ItemLinkClick?.Invoke(sender, _info);
    }
}
