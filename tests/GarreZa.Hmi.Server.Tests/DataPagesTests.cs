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
        Thread.Sleep(2500);

        var page = Render<DataRecordPage>();

        page.WaitForAssertion(() => Assert.Contains("Plant.Speed", page.Find("polyline.chart-dataset title").TextContent), Wait);
        Assert.True(page.Find("polyline.chart-dataset").GetAttribute("points")!.Split(' ').Length >= 2);

        var options = page.FindAll("select option").Select(o => o.TextContent).ToList();
        page.Find("select").Change(options.IndexOf("Plant.LampTest").ToString());

        page.WaitForAssertion(() => Assert.Contains("Plant.LampTest", page.Find("polyline.chart-dataset title").TextContent), Wait);
    }

    [Fact]
    public void DataRecordsLabelTheTimeAxisWithHourAndMinute()
    {
        var start = DateTimeOffset.Now;
        Thread.Sleep(2500);

        var page = Render<DataRecordPage>();

        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("text.chart-label")), Wait);
        var times = new[] { start, DateTimeOffset.Now }.Select(time => $"{time.Hour}:{time.Minute}").ToList();
        Assert.All(page.FindAll("text.chart-label"), label => Assert.Contains(label.TextContent, times));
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
