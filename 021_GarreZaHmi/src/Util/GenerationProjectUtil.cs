using System.Diagnostics;
using GarreZa.Hmi.Factories;

namespace GarreZa.Hmi.Util;

/// <summary>
/// Places the unzipped server template as the generated project and starts a generated project.
/// </summary>
internal static class GenerationProjectUtil
{
    /// <summary>
    /// Copies every file and folder of the source folder to targetFolder/projectName.
    /// </summary>
    public static void CopyExistingProject(string sourcePath, string targetFolder, string projectName)
    {
        var projectPath = Path.Combine(targetFolder, projectName);
        Directory.CreateDirectory(projectPath);
        foreach (var folder in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.Combine(projectPath, Path.GetRelativePath(sourcePath, folder)));
        }
        foreach (var file in Directory.GetFiles(sourcePath, "*", SearchOption.AllDirectories))
        {
            File.Copy(file, Path.Combine(projectPath, Path.GetRelativePath(sourcePath, file)), true);
        }
    }

    /// <summary>
    /// Starts the run command in the project folder; it waits for the app only if the command says so.
    /// </summary>
    public static void RunBlazorApp(string projectPath)
    {
        var command = CommandFactory.GetDotnetRunCommand(projectPath);
        var parts = command.Command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var startInfo = new ProcessStartInfo(parts[0], parts.Skip(1).Concat(command.Arguments))
        {
            WorkingDirectory = command.Path,
            UseShellExecute = false
        };
        var process = Process.Start(startInfo);
        if (command.WaitForExit)
        {
            process?.WaitForExit();
        }
    }
}
