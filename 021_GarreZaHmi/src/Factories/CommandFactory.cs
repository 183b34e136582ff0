/*
 * Builds the Commando that runs a project with dotnet run in Release configuration at the given
 * path, without waiting for exit, with 200 as a known exit code.
 */
using GarreZa.Hmi.Model;

namespace GarreZa.Hmi.Factories;

internal static class CommandFactory
{
    public static Commando GetDotnetRunCommand(string path)
    {
        return new Commando()
        {
            Command = $"dotnet run --configuration=Release",
            Path = path,
            WaitForExit = false,
            Arguments = new List<string>(),
            KnownExitCodes = new List<int>()
            {
                200
            }
        };
    }
}
