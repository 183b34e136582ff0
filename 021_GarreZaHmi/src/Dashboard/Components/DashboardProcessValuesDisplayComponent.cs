namespace GarreZa.Hmi.Dashboard.Components;

/// <summary>
/// Represents a model for a dashboard component that displays process values in a simple form.
/// </summary>
public class DashboardProcessValuesDisplayComponent
{
}
