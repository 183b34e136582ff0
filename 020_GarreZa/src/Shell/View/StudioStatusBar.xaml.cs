/*
 * Shows a status message, an icon and a background colour in a WPF status bar control. The
 * constructor sets up the view model and the style service, then shows the initial ready status,
 * and SetStatus is the entry point for later updates. Each update looks up a brush and an icon
 * resource for the status in two static tables. It then assigns the text, icon and background
 * inside the callback passed to the view model's RunOnUi.
 */
using Calsavex.Wpf.View;
using GarreZa.Shell.View.Status;
using GarreZa.Shell.ViewModel;
using GarreZaStyling.Resources;
using GarreZaStyling.Service;
using System.Collections.Generic;
using System.Windows.Media;
using Canvas = System.Windows.Controls.Canvas;

namespace GarreZa.Shell.View;

/// <summary>
/// Interaction logic for StudioStatusBar.xaml
/// </summary>
public partial class StudioStatusBar : UserControlBase
{
    private readonly StudioStatusBarViewModel _vm;
    private readonly IStudioStyleService _studioStyleService;

    /// <summary>
    /// Background brush for each status; None gives a transparent bar.
    /// </summary>
    private readonly static Dictionary<Status.Status, Brush> _statusBackgroundColors = new()
    {
        { Status.Status.None, Brushes.Transparent },
        { Status.Status.Ready, Brushes.Gray },
        { Status.Status.Warning, Brushes.Orange },
        { Status.Status.Error, Brushes.Red }
    };

    /// <summary>
    /// Maps each status to the style resource key whose resource becomes the icon.
    /// </summary>
    private readonly static Dictionary<Status.Status, StudioResourceKeys> _statusResourceKeys = new()
    {
        { Status.Status.None, StudioResourceKeys.Ready },
        { Status.Status.Ready, StudioResourceKeys.Ready },
        { Status.Status.Warning, StudioResourceKeys.Ready },
        { Status.Status.Error, StudioResourceKeys.Ready }
    };

    public StudioStatusBar()
    {
        InitializeComponent();
        // Both fields must be set before UpdateStatus runs, because GetResources and the update
        // callback use them.
        _vm = Initialize<StudioStatusBarViewModel>();
        _studioStyleService = ServiceAdapter.GetUiController<IStudioStyleService>();

        HideStatus();
        UpdateStatus(StatusInformation.ReadyStart());
    }

    internal void SetStatus(StatusInformation statusInformation)
    {
        ShowStatus();
        UpdateStatus(statusInformation);
    }

    private void UpdateStatus(StatusInformation statusInformation)
    {
        ShowStatus();
        (Brush brush, object icon) = GetResources(statusInformation);

        // A new ContentPresenter wraps the icon on every update.
        _vm.RunOnUi(_ =>
        {
            TextBlockMessageState.Text = statusInformation.StatusMessage;
            ViewboxIconLeft.Child = new System.Windows.Controls.ContentPresenter() { Content = icon };
            GridRoot.Background = brush;
        });
    }

    private (Brush brush, object icon) GetResources(StatusInformation statusInformation)
    {
        Status.Status status = statusInformation.Status;
        // A status missing from this table or the brush table makes the indexer throw
        // KeyNotFoundException.
        StudioResourceKeys statusResourceKey = _statusResourceKeys[status];
        object icon = _studioStyleService.GetResource(statusResourceKey);

        // Canvas icons get a fixed 16 by 16 size, and other resource types pass through unchanged.
        if (icon is Canvas canvas)
        {
            canvas.Width = 16;
            canvas.Height = 16;
        }

        Brush brush = _statusBackgroundColors[status];
        return (brush, icon);
    }

    /// <summary>
    /// Hides only the message text and the icon, leaving the background as it is.
    /// </summary>
    private void HideStatus()
    {
        TextBlockMessageState.Visibility = System.Windows.Visibility.Hidden;
        ViewboxIconLeft.Visibility = System.Windows.Visibility.Hidden;
    }

    private void ShowStatus()
    {
        TextBlockMessageState.Visibility = System.Windows.Visibility.Visible;
        ViewboxIconLeft.Visibility = System.Windows.Visibility.Visible;
    }
}
