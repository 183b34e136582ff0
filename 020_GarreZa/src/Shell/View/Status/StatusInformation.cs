/*
 * Immutable status-bar snapshot built only through three factories. ReadyStart uses the resource
 * ready text, ActionDone shows a caller message with the same Ready and Start state, and Error
 * marks Error and Aborted. All three use NoDelay, so none asks for a delayed reset.
 */
namespace GarreZa.Shell.View.Status;

internal class StatusInformation
{
    public string StatusMessage { get; }
    public Status Status { get; }
    public SubStatus SubStatus { get; }
    public StatusTimeout Timeout { get; }

    private StatusInformation(string statusMessage, Status status, SubStatus subStatus, StatusTimeout timeout)
    {
        StatusMessage = statusMessage;
        Status = status;
        SubStatus = subStatus;
        Timeout = timeout;
    }

    public static StatusInformation ReadyStart()
    {
        return new StatusInformation(ShellResource.StudioStatusBar_Ready, Status.Ready, SubStatus.Start, StatusTimeout.NoDelay);
    }

    public static StatusInformation ActionDone(string message)
    {
        return new StatusInformation(message, Status.Ready, SubStatus.Start, StatusTimeout.NoDelay);
    }

    public static StatusInformation Error(string message)
    {
        return new StatusInformation(message, Status.Error, SubStatus.Aborted, StatusTimeout.NoDelay);
    }


}
