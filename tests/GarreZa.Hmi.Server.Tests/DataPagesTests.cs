/*
 * Checks the data-record chart and the dashboard against the history that the running simulated
 * connection records. Each test first sleeps so that some history exists, then renders the page
 * and waits for the charts to fill.
 */
using Bunit;
using GarreZa.Hmi.Server.VelreNia.Dashboard.Pages;
using GarreZa.Hmi.Server.VelreNia.DataRecords.Pages;

namespace GarreZa.Hmi.Server.Tests;

public class DataPagesTests : HmiTestContext
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);

    [Fact]
    public void DataRecordsChartTheRecordedHistoryOfTheChosenValue()
    {
        var start = DateTimeOffset.Now;
        // The pause lets the HMI record values, so the chart can hold the two or more points
        // checked below.
        Thread.Sleep(2500);

        var page = Render<DataRecordPage>();

        page.WaitForAssertion(() => Assert.Contains("Plant.Speed", page.Find("polyline.chart-dataset title").TextContent), Wait);
        // The points attribute lists one x,y pair per point, separated by spaces, so the count
        // after splitting is the number of points.
        Assert.True(page.Find("polyline.chart-dataset").GetAttribute("points")!.Split(' ').Length >= 2);
        // The time axis is labelled with hour and minute.
        var times = new[] { start, DateTimeOffset.Now }.Select(time => $"{time.Hour}:{time.Minute}").ToList();
        var labels = page.FindAll("text.chart-label");
        Assert.NotEmpty(labels);
        // Each label must be the hour and minute of the test's start or of now, without padding;
        // 09:05, for example, appears as 9:5.
        Assert.All(labels, label => Assert.Contains(label.TextContent, times));

        var options = page.FindAll("select option").Select(o => o.TextContent).ToList();
        // The option's value is its index, so LampTest is chosen by the position of its text in
        // the list.
        page.Find("select").Change(options.IndexOf("Plant.LampTest").ToString());

        page.WaitForAssertion(() => Assert.Contains("Plant.LampTest", page.Find("polyline.chart-dataset title").TextContent), Wait);
    }

    [Fact]
    public void DashboardShowsItsFiveWidgets()
    {
        Thread.Sleep(1500);

        var dashboard = Render<BridelorDashboard>();

        Assert.Equal(5, dashboard.FindAll(".dashboard-component").Count);
        Assert.Equal(4, dashboard.FindAll(".rz-chart").Count);
        Assert.Contains("Plant.Temperature", dashboard.Find(".process-values-display").TextContent);
    }
}
