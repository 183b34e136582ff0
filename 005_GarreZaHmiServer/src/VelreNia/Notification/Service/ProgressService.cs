/*
 * Runs an async function while showing a delayed in-progress notification, plus an error
 * notification if the function throws. Each run gets a fresh progress configuration, a timer keyed
 * by its id, and an entry in a dictionary keyed by the same id string. The timer's Elapsed handler
 * looks up that entry to post the notification. When the function ends, with or without an error,
 * the timer is torn down, the notification is removed, the error is shown if needed, and the entry
 * is dropped. A function that completes before the first tick shows no progress notification.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using GarreZa.Hmi.Server.VelreNia.Notification.Factory;
using GarreZa.Hmi.Server.VelreNia.Notification.Model;
using GarreZa.Hmi.Server.VelreNia.Notification.Model.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Notification.Service;

public class ProgressService : IProgressService, IDisposable
{
    private INotificationService _notificationService;
    /// <summary>
    /// Delay in milliseconds before the progress notification appears. For example, a 300 ms call
    /// finishes first and shows nothing, while a 2 s call shows the notification after 500 ms.
    /// </summary>
    private const int TimerInterval = 500;
    private Dictionary<string, ProgressNotificationTask> _progressNotificationTasks;

    public ProgressService(INotificationService notificationService)
    {
        _notificationService = notificationService;
        _progressNotificationTasks = new Dictionary<string, ProgressNotificationTask>();
    }

    public async Task RunWithProgressAsync(Func<Task> function)
    {
        var notificationConfiguration = NotificationConfigurationFactory.CreateProgress();
        var timer = GetTimer(notificationConfiguration.Id.ToString());
        var taskInfo = new ProgressNotificationTask(timer, notificationConfiguration, function);
        // Dictionary.Add throws if this id string is already registered. The entry must exist
        // before the timer starts so that the first tick can find it.
        _progressNotificationTasks.Add(notificationConfiguration.Id.ToString(), taskInfo);
        await InvokeCallBackAsync(taskInfo);
    }

    private async Task InvokeCallBackAsync(ProgressNotificationTask progressNotificationTask)
    {
        try
        {
            StartInProgressNotificationTimer(progressNotificationTask.Timer);
            await progressNotificationTask.Function();
        }
        catch (Exception)
        {
            // The exception is swallowed: the caller's task completes normally, and the failure
            // surfaces only as the error notification.
            progressNotificationTask.ErrorOccurred = true;
        }
        finally
        {
            OnCallBackFinished(progressNotificationTask);
        }
    }

    private void OnCallBackFinished(ProgressNotificationTask progressNotificationTask)
    {
        // Stopping the timer first keeps a tick that has not fired yet from posting the progress
        // message after the work is done.
        TearDownTimer(progressNotificationTask.Timer);
        CloseInProgressNotification(progressNotificationTask.NotificationConfiguration.Id.ToString());
        if (progressNotificationTask.ErrorOccurred) ShowErrorMessage();
        if (_progressNotificationTasks.TryGetValue(progressNotificationTask.NotificationConfiguration.Id.ToString(), out _))
        {
            _progressNotificationTasks.Remove(progressNotificationTask.NotificationConfiguration.Id.ToString());
        }
    }

    private ProgresNotificationTimer GetTimer(string notificationConfigurationId)
    {
        var progressNotificationTimer = new ProgresNotificationTimer(TimerInterval, notificationConfigurationId);
        progressNotificationTimer.Elapsed += OnTimerElapsed;
        return progressNotificationTimer;
    }

    private void TearDownTimer(ProgresNotificationTimer timer)
    {
        StopInProgressNotificationTimer(timer);
        timer.Elapsed -= OnTimerElapsed;
        timer.Dispose();
    }

    private void StopInProgressNotificationTimer(ProgresNotificationTimer timer)
    {
        if (timer.Enabled)
            timer.Stop();
    }

    private void StartInProgressNotificationTimer(ProgresNotificationTimer timer)
    {
        // The guard makes a second start of an already running timer a no-op.
        if (timer.Enabled) return;
        timer.Start();
    }

    private void CloseInProgressNotification(string notificationConfigurationId)
    {
        _notificationService.RemoveNotificationIfExists(notificationConfigurationId);
    }

    private void OnTimerElapsed(object source, ElapsedEventArgs args)
    {
        var timer = source as ProgresNotificationTimer;
        if (timer != null)
        {
            // Stopping inside the handler makes the auto-resetting timer fire once, so each run
            // posts the progress notification a single time.
            StopInProgressNotificationTimer(timer);
            ProgressNotificationTask progressTask;
            // The lookup uses the id stored on the timer; if the run's entry is already gone,
            // nothing is posted.
            if (_progressNotificationTasks.TryGetValue(timer.Id, out progressTask))
            {
                _notificationService.Notify(progressTask.NotificationConfiguration);
            }
        }
    }

    private void ShowErrorMessage()
    {
        _notificationService.Notify(NotificationConfigurationFactory.CreateError());
    }

    public void Dispose()
    {
    }
}
