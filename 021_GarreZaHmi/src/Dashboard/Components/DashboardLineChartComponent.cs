namespace GarreZa.Hmi.Dashboard.Components;

/// <summary>
/// Represents a model for a dashboard component that uses a Line Chart.
/// </summary>
public class DashboardLineChartComponent
{
}
