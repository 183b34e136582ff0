/*
 * Code-behind for the zone filter panel, which turns button clicks, the on/off toggle and delayed
 * search input into filter snapshots. Each kind button flips its own private flag, recolours its
 * border and then raises FilterInfoChanged. The toggle's handlers swap its label and notify as
 * well. Every notification builds a fresh SystemLayerFilterInfo from the current flags, the stored
 * search text and the toggle state, so subscribers always get the whole state rather than a delta.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarreZaStyling.Resources.Colors;

namespace GarreZa.Features.SystemLayer.View.Filter;

/// <summary>
/// Interaction logic for SystemLayerFilterView.xaml
/// </summary>
public partial class SystemLayerFilterView : UserControl
{
    /// <summary>
    /// Raised with the control that caused the change as sender and a new snapshot as argument.
    /// </summary>
    internal event EventHandler<SystemLayerFilterInfo>? FilterInfoChanged;
    
    /// <summary>
    /// Last search text delivered after the input delay; it is kept even while filtering is off.
    /// </summary>
    private string _zoneSearchText = string.Empty;

    /// <summary>
    /// Each kind flag starts inactive and is flipped by its button; it maps one-to-one onto a
    /// Filter...Out property of the snapshot.
    /// </summary>
    private bool _filterSystemZonesActive = false;
    private bool _filterFunctionZonesActive = false;
    private bool _filterInZonesActive = false;
    private bool _filterInOutZonesActive = false;
    private bool _filterOutZonesActive = false;
    private bool _filterIMemoryZonesActive = false;
    
    public SystemLayerFilterView()
    {
        InitializeComponent();
        // Sets the On label at start-up; after that, the Checked and Unchecked handlers keep the
        // label in step.
        SetContentToggleButton(true);
    }

    private void SearchTextBoxZones_TextInputDelayElapsed(object sender, string searchText)
    {
        _zoneSearchText = searchText;
        // While the toggle is off, the text is only stored; it still reaches subscribers in the
        // snapshot sent when the toggle is checked.
        if (ToggleButtonFilterOn.IsChecked == true)
        {
            InformFilterInfoChanged(sender);
        }
    }

    private void ToggleButtonFilterOn_Checked(object sender, RoutedEventArgs e)
    {
        SetContentToggleButton(true);
        InformFilterInfoChanged(sender);
    }

    private void ToggleButtonFilterOn_Unchecked(object sender, RoutedEventArgs e)
    {
        SetContentToggleButton(false);
        InformFilterInfoChanged(sender);
    }

    private void ButtonFilterSystemZones_Click(object sender, RoutedEventArgs e)
    {
        // Each click inverts the flag, so two clicks restore the original state; the border is
        // recoloured before subscribers are told.
        _filterSystemZonesActive = !_filterSystemZonesActive;
        ButtonFilterSystemZones.BorderBrush = GetColor(_filterSystemZonesActive);
        
        InformFilterInfoChanged(sender);
    }

    private void ButtonFilterFunctionZones_Click(object sender, RoutedEventArgs e)
    {
        _filterFunctionZonesActive = !_filterFunctionZonesActive;
        ButtonFilterFunctionZones.BorderBrush = GetColor(_filterFunctionZonesActive);

        InformFilterInfoChanged(sender);
    }

    private void ButtonFilterInZones_Click(object sender, RoutedEventArgs e)
    {
        _filterInZonesActive = !_filterInZonesActive;
        ButtonFilterInZones.BorderBrush = GetColor(_filterInZonesActive);
        
        InformFilterInfoChanged(sender);
    }

    private void ButtonFilterInOutZones_Click(object sender, RoutedEventArgs e)
    {
        _filterInOutZonesActive = !_filterInOutZonesActive;
        ButtonFilterInOutZones.BorderBrush = GetColor(_filterInOutZonesActive);

        InformFilterInfoChanged(sender);
    }

    private void ButtonFilterOutZones_Click(object sender, RoutedEventArgs e)
    {
        _filterOutZonesActive = !_filterOutZonesActive;
        ButtonFilterOutZones.BorderBrush = GetColor(_filterOutZonesActive);

        InformFilterInfoChanged(sender);
    }

    private void ButtonFilterMemoryZones_Click(object sender, RoutedEventArgs e)
    {
        _filterIMemoryZonesActive = !_filterIMemoryZonesActive;
        ButtonFilterMemoryZones.BorderBrush = GetColor(_filterIMemoryZonesActive);
        
        InformFilterInfoChanged(sender);
    }

    private static Brush GetColor(bool filterActive)
    {
        // Active buttons get the marker brush; inactive ones get the normal border brush.
        return filterActive ? BridelorBrushes.BridelorBrushMarkerColor : BridelorBrushes.BridelorBorderBrush;
    }

    private void InformFilterInfoChanged(object sender)
    {
        // With no subscriber, the null-conditional call skips the invocation, and the snapshot is
        // never built.
        FilterInfoChanged?.Invoke(sender, GetFilterInfo());
    }

    private SystemLayerFilterInfo GetFilterInfo()
    {
        // True when any kind flag is set or the search text is non-empty. For example, search "P1"
        // with no buttons gives true, so IsEmpty becomes false; nothing set gives IsEmpty true.
        var isEmpty = _filterSystemZonesActive || _filterInZonesActive || _filterFunctionZonesActive || _filterInOutZonesActive || _filterOutZonesActive || _filterIMemoryZonesActive != false || !string.IsNullOrEmpty(_zoneSearchText);
        
        var filterInfo = new SystemLayerFilterInfo()
        {
            FilterIsOn = ToggleButtonFilterOn.IsChecked == true,
            SearchZoneName = _zoneSearchText,
            IsEmpty = !isEmpty,
            FilterSystemZonesOut = _filterSystemZonesActive,
            FilterInZonesOut = _filterInZonesActive,
            FilterFunctionSystemZonesOut = _filterFunctionZonesActive,
            FilterInOutZonesOut = _filterInOutZonesActive,
            FilterOutZonesOut = _filterOutZonesActive,
            FilterMemoryZonesOut = _filterIMemoryZonesActive,
        };
        return filterInfo;
    }

    private void SetContentToggleButton(bool isOn)
    {
        // A new TextBlock is built on every call; its text starts as On and is replaced by Off
        // when isOn is false.
        var content = new TextBlock();
        content.Text = SequenceEditorsResource.SystemLayerFilterView_On;
        
        if (!isOn)
        {
            content.Text = SequenceEditorsResource.SystemLayerFilterView_Off;
        }
        content.HorizontalAlignment = HorizontalAlignment.Center;
        content.VerticalAlignment = VerticalAlignment.Center;
        ToggleButtonFilterOn.Content = content;

        ToggleButtonFilterOn.HorizontalContentAlignment = HorizontalAlignment.Center;
        ToggleButtonFilterOn.VerticalContentAlignment = VerticalAlignment.Center;
    }
}
