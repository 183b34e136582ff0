/*
 * Runs CtrlxLicenceChecker.dll through dotnet as the test user and expects its output to report no
 * licence and its exit code to be -100.
 */
using System.Diagnostics;

namespace Foundation.Tests;

public class LicenceCheckerTests
{
    [Fact]
    public void CheckerRunAsAUserWouldFindsNoLicence()
    {
        var program = Path.Combine(AppContext.BaseDirectory, "CtrlxLicenceChecker.dll");
        var start = new ProcessStartInfo("dotnet", $"\"{program}\"") { RedirectStandardOutput = true };
        using var process = Process.Start(start)!;
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();

        Assert.Contains("search for Ctrlx License on System", output);
        Assert.Contains("no License found", output);
        Assert.DoesNotContain("Ctrlx License Found", output);
        // Only the low byte is compared, as exit codes may arrive truncated to 8 bits: -100 & 0xFF
        // is 156.
        Assert.Equal(-100 & 0xFF, process.ExitCode & 0xFF);
    }
}
