/*
 * Dialog content for changing a step's type and name. It shows one toggle per step type, hides the
 * toggle for the current type, and keeps SelectedStepType in line with whichever toggle was
 * clicked. When the OK action arrives, it closes the hosting window with DialogResult true, after
 * which the caller can read SelectedStepType and ResultName. The save, close, reload and command
 * hooks do nothing.
 */
using Bridelor.Project.Model.Types;
using GarreZa.Windows;
using System.Windows;
using Telerik.Windows.Controls;

namespace GarreZa.Features.ProcessLayer.View;

public partial class ReplaceStepView : ContainerWindowUserControl
{
    internal StepType CurrentStepType { get; }
    internal StepType SelectedStepType { get; private set; }

    internal string ResultName => TextBoxName.Text;

    public ReplaceStepView(StepType currentStepType, string currentName)
    {
        InitializeComponent();
        CurrentStepType = currentStepType;
        // Starting from the current type means that confirming without clicking a toggle leaves
        // the type unchanged.
        SelectedStepType = currentStepType;

        TextBoxName.Text = currentName;

        SetToggleVisibility(ToggleButtonStep, StepType.Step);
        SetToggleVisibility(ToggleButtonTimer, StepType.Timer);
        SetToggleVisibility(ToggleButtonJump, StepType.Jump);
        SetToggleVisibility(ToggleButtonLoop, StepType.Repeater);

        // The current type's toggle is collapsed but still checked, so every visible toggle starts
        // unchecked.
        SetSelectedToggle(currentStepType);
    }

    private void SetToggleVisibility(RadToggleButton toggleButton, StepType stepType)
    {
        toggleButton.Visibility = stepType == CurrentStepType ? Visibility.Collapsed : Visibility.Visible;
    }

    private void ToggleButtonStep_Click(object sender, RoutedEventArgs e)
    {
        SetSelectedToggle(StepType.Step);
    }

    private void ToggleButtonTimer_Click(object sender, RoutedEventArgs e)
    {
        SetSelectedToggle(StepType.Timer);
    }

    private void ToggleButtonJump_Click(object sender, RoutedEventArgs e)
    {
        SetSelectedToggle(StepType.Jump);
    }

    private void ToggleButtonLoop_Click(object sender, RoutedEventArgs e)
    {
        SetSelectedToggle(StepType.Repeater);
    }

    /// <summary>
    /// Checks only the toggle for the chosen type, so the group behaves like radio buttons; the
    /// loop toggle stands for StepType.Repeater.
    /// </summary>
    private void SetSelectedToggle(StepType stepType)
    {
        SelectedStepType = stepType;

        ToggleButtonStep.IsChecked = stepType == StepType.Step;
        ToggleButtonTimer.IsChecked = stepType == StepType.Timer;
        ToggleButtonJump.IsChecked = stepType == StepType.Jump;
        ToggleButtonLoop.IsChecked = stepType == StepType.Repeater;
    }
  
    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        return new List<WindowButtonConfig>();
    }
    
    public override void OnButtonClicked(UiActionEventArgs args)
    {
        // Any action other than OK is ignored and leaves the window open.
        if (!args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            return;
        }

        var window = Window.GetWindow(this);

        if (window == null)
        {
            return;
        }

        // WPF allows setting DialogResult only on a window opened with ShowDialog and throws
        // InvalidOperationException otherwise.
        window.DialogResult = true;
        window.Close();
    }

    public override Task OnSaveAsync()
    {
        return Task.CompletedTask;
    }

    public override Task OnClosedAsync()
    {
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override Task<GarreZa.Shell.View.Editor.IEditorCommandResponse> OnSendCommand(GarreZa.Shell.View.Editor.IEditorCommand command)
    {
        return Task.FromResult((GarreZa.Shell.View.Editor.IEditorCommandResponse)GarreZa.Shell.View.Editor.EditorCommandResponse.Empty());
    }
}
