/*
 * Exercises the value pages on the shared simulated connection. It toggles and writes values
 * through rendered controls, checks when a button counts as released, and watches two open copies
 * of one generated page follow the same value. It also checks that the polling service's lock
 * can't block the renderer's dispatcher. Value changes reach the markup by polling, so each check
 * waits up to the shared timeout.
 */
using System.Reflection;
using Bunit;
using Calsavex.Connectivity.Service;
using GarreZa.Hmi.Server.ProcessValue;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;
using Microsoft.Extensions.DependencyInjection;
using GarreZa.Hmi.Server.UserDefined.Pages;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.CustomArgs;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Types;

namespace GarreZa.Hmi.Server.Tests;

public class ValuePagesTests : HmiTestContext
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);

    [Fact]
    public void TestPageShowsTheSimulatedValuesAndTogglesOne()
    {
        var page = Render<TestPage>();
        page.WaitForAssertion(() => Assert.Contains("Plant.DoorOpen = False", page.Markup), Wait);

        page.FindAll("button").First(b => b.TextContent.Contains("Toggle Value")).Click();

        page.WaitForAssertion(() => Assert.Contains("Plant.DoorOpen = True", page.Markup), Wait);
    }

    [Fact]
    public void GeneratedPageWritesAndShowsItsControllerValues()
    {
        var page = Render<_154C9ABC>();
        page.WaitForAssertion(() => Assert.Equal("False", page.Find("label").TextContent), Wait);

        // The press is sent to the button's parent element, where the mouse handling is bound.
        page.Find("button").ParentElement!.MouseDown();
        page.WaitForAssertion(() => Assert.Contains("background-color: #3C9345", page.Find("button").GetAttribute("style")), Wait);

        page.Find("input[type=text]").Change("42");
        page.WaitForAssertion(() => Assert.Equal("42", page.Find("input[type=text]").GetAttribute("value")), Wait);
    }

    [Fact]
    public void LeavingAButtonReleasesItOnlyAfterAPress()
    {
        var released = new List<ButtonEventArgs>();
        var button = Render<ButtonComponent>(p => p.Add(b => b.MouseUp, e => released.Add(e)));

        // A leave without a prior press raises nothing; after a press, a leave counts as a
        // release, so exactly one MouseUp carrying this component's id is expected.
        button.Find("div").MouseLeave();
        button.Find("div").MouseDown();
        button.Find("div").MouseLeave();

        Assert.Equal((button.Instance.ComponentId, EventType.MouseUp), (released.Single().ComponentId, released.Single().Type));
    }

    [Fact]
    public void TwoOpenGeneratedPagesBothFollowAChangedValue()
    {
        var first = Render<_154C9ABC>();
        var second = Render<_154C9ABC>();

        // The value is written through the second page only, and the first page must pick up the
        // change by polling.
        second.Find("input[type=text]").Change("7");

        foreach (var page in new[] { first, second })
        {
            page.WaitForAssertion(() => Assert.Equal("7", page.Find("input[type=text]").GetAttribute("value")), Wait);
        }
    }

    [Fact]
    public async Task RegisteringWhileAPollWaitsOnTheLockLeavesTheRendererFree()
    {
        var service = Services.GetRequiredService<IProcessValuePollingService>();
        // Reads the service's private _lock by reflection, so the test can hold it the way a
        // running poll would.
        var pollLock = (SemaphoreSlim)typeof(ProcessValuePollingService).GetField("_lock", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(service)!;
        var registration = ValuesConnectionRegistration.Create(Services.GetRequiredService<IProjectService>().GetAllProcessValueInfos().ToArray());
        pollLock.Wait();

        // On the renderer's dispatcher, GetAllValues runs while the lock is still held, and only
        // then is the lock released and a registration added and removed; if GetAllValues waited
        // on the lock, the release would never come and the dispatcher would stay blocked.
        var rendered = Task.Run(() => Renderer.Dispatcher.InvokeAsync(() =>
        {
            _ = service.GetAllValues();
            pollLock.Release();
            service.RegisterValues(registration);
            service.UnRegisterValues(registration.Id);
        }));

        // Fails when the delay finishes first, meaning the dispatcher work is still stuck after
        // the timeout.
        Assert.Same(rendered, await Task.WhenAny(rendered, Task.Delay(Wait)));
    }
}
