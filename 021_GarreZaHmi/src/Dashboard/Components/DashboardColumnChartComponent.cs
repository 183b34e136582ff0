namespace GarreZa.Hmi.Dashboard.Components;

/// <summary>
/// Represents a model for a dashboard component that uses a Column Chart.
/// </summary>
public class DashboardColumnChartComponent
{
}
