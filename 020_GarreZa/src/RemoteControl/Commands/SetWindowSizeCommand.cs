/*
 * Resizes a WPF window to a width and height given as two integer arguments. Execute checks the
 * argument count and parses both values, then sets the size on the window's dispatcher thread and
 * reports the window name in the reply.
 */
using System.Text;
using System.Windows;
using Calsavex.Remote;
using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Service;
using GarreZa.Shell.View.Service;

namespace GarreZa.RemoteControl.Commands;

internal class SetWindowSizeCommand : IRemoteControlCommand
{
    private readonly Window _elementToResize;

    public SetWindowSizeCommand(Window elementToResize)
    {
        _elementToResize = elementToResize;
    }

    public string CommandString { get => "setwindowsize"; }

    public IReadOnlyList<string> CommandStringAliases => new List<string>();

    public string GetHelp()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"Type \"{CommandString} {"width height \"  "}-> {"sets the size of the window"}");
        sb.AppendLine("*****arguments*******:");
        sb.AppendLine("width (int)");
        sb.AppendLine("height (int)");
        sb.AppendLine("");
        sb.AppendLine($"Usage = \"{CommandString} 1500 800\"");

        return sb.ToString();
    }

    public async Task<RemoteControlExecutionResult> Execute(string[] args, CancellationToken cancellationToken, IProgress<string> progress)
    {
        try
        {
            if (args.Length != 2)
                return RemoteControlExecutionResult.Error("wrong arguments for command. Command call example \"setwindowsize 500 500\"", -100);


            // The &= keeps both parses running and leaves result true only if both succeed: 1500
            // 800 sets a size of 1500 by 800, while 1500 abc returns the parse error.
            bool result = int.TryParse(args[0], out int width);

            result &= int.TryParse(args[1], out int height);

            if (!result)
                return RemoteControlExecutionResult.Error("Cannot accept parameter. Parameter must be from type <int>", -100);

            string elementName = string.Empty;

            // Width, Height and Name belong to the window and must be used on its own thread;
            // Invoke waits for the lambda, so elementName is filled in before the reply is built.
            _elementToResize.Dispatcher.Invoke(() =>
            {
                _elementToResize.Width = width;
                _elementToResize.Height = height;
                elementName = _elementToResize.Name;
            });

            return RemoteControlExecutionResult.Success($"window {elementName} resized to {width} x {height}");
        }
        catch (Exception)
        {
            return RemoteControlExecutionResult.Error("Error during execution.", -100);
        }
    }
}
