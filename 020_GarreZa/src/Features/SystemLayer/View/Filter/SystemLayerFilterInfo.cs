/*
 * Holds one snapshot of the zone filter settings: whether filtering is on, the zone-name search
 * text, and which zone kinds the user has chosen to hide.
 */
namespace GarreZa.Features.SystemLayer.View.Filter;

internal record SystemLayerFilterInfo
{
    public bool FilterIsOn { get; set; } = false;
    /// <summary>
    /// True only when no kind flag is set and the search text is empty; the filter view sets it on
    /// each snapshot.
    /// </summary>
    public bool IsEmpty { get; set; } = true;
    public string SearchZoneName { get; init; } = "";
    public bool FilterSystemZonesOut { get; set; } = false;
    public bool FilterFunctionSystemZonesOut { get; set; } = false;
    public bool FilterInZonesOut { get; set; } = false;
    public bool FilterInOutZonesOut { get; set; } = false;
    public bool FilterOutZonesOut { get; set; } = false;
    public bool FilterMemoryZonesOut { get; set; } = false;
}
