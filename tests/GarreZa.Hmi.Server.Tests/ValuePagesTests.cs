using Bunit;
using GarreZa.Hmi.Server.UserDefined.Pages;

namespace GarreZa.Hmi.Server.Tests;

public class ValuePagesTests : HmiTestContext
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);

    [Fact]
    public void TestPageShowsTheSimulatedValuesAndTogglesOne()
    {
        var page = Render<TestPage>();
        Assert.Contains("Plant.DoorOpen = False", page.Markup);

        page.FindAll("button").First(b => b.TextContent.Contains("Toggle Value")).Click();

        page.WaitForAssertion(() => Assert.Contains("Plant.DoorOpen = True", page.Markup), Wait);
    }

    [Fact]
    public void GeneratedPageWritesAndShowsItsControllerValues()
    {
        var page = Render<_154C9ABC>();
        page.WaitForAssertion(() => Assert.Equal("False", page.Find("label").TextContent), Wait);

        page.Find("button").ParentElement!.MouseDown();
        page.WaitForAssertion(() => Assert.Contains("background-color: #3C9345", page.Find("button").GetAttribute("style")), Wait);

        page.Find("input[type=text]").Change("42");
        page.WaitForAssertion(() => Assert.Equal("42", page.Find("input[type=text]").GetAttribute("value")), Wait);
    }
}
