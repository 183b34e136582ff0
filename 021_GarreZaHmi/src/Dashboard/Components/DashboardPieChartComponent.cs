namespace GarreZa.Hmi.Dashboard.Components;

/// <summary>
/// Represents a model for a dashboard component that uses a Pie Chart.
/// </summary>
public class DashboardPieChartComponent
{
}
