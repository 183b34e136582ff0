/*
 * A shared service that exposes a ProjectClosed event from a private EventSource and has a Test
 * method that writes a fixed console line.
 */
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Nothing;
using System;

namespace GarreZa.Project.Service;
internal class TestServiceToDelete : ITestServiceToDelete, ISharedService
{
    public Event<Nothing> ProjectClosed => ProjectClosedSource.Event;

    public string Test()
    {
        Console.WriteLine("adfsklökjö ds");
        return "";
    }

    private readonly EventSource<Nothing> ProjectClosedSource = new();
}
