/*
 * Writes a shell script that sleeps six seconds and exits with 3, then requires the executor to
 * wait past five seconds and return that code. File.SetUnixFileMode throws on Windows, so this
 * test runs only on Unix-like systems.
 */
using GarreZa.Helper;

namespace GarreZa.Tests;

/// <summary>
/// Programs the studio starts and waits for.
/// </summary>
public class ProcessExecutorTests
{
    [Fact]
    public void ExecuteAndWaitForExe_OfAProgramRunningLongerThanFiveSeconds_ReturnsItsExitCode()
    {
        var program = Path.Combine(Directory.CreateTempSubdirectory("garreza-exe").FullName, "setup.sh");
        File.WriteAllText(program, "#!/bin/sh\nsleep 6\nexit 3\n");
        File.SetUnixFileMode(program, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);

        Assert.Equal(3, ProcessExecutor.ExecuteAndWaitForExe(program));
    }
}
