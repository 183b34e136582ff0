/*
 * Edits a single BridelorCreatorParameter in a dialog. Assigning Parameter makes it the data
 * context of the control and its main stack panel, then re-checks whether the button-mode combo
 * box is enabled. Each small help icon opens a callout that slides in below the icon with a
 * bouncing ease, filled from a keyed data template in the control's resources. Changing the data
 * type combo runs the same check, so button mode can be chosen only for BOOL parameters. Any
 * window button action closes the dialog, and only the OK action gives DialogResult true.
 */
using Bridelor.Core;
using GarreZa.Pages.Parameters.ViewModel;
using GarreZa.Windows;
using System.Collections.Generic;
using System.Runtime.ConstrainedExecution;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Parameters.View
{
    /// <summary>
    /// Interaction logic for ParameterEditView.xaml
    /// </summary>
    public partial class ParameterEditView : ContainerWindowUserControl
    {
        /// <summary>
        /// Built from the same Guid as WellKnownUiActionEvents.ButtonOkClicked rather than from a
        /// Guid of its own.
        /// </summary>
        public static UiActionId ButtonSaveClicked { get; } = new UiActionId(Windows.WellKnownUiActionEvents.ButtonOkClicked.Guid);

        private BridelorCreatorParameter _parameter;
        /// <summary>
        /// The setter rebinds the stack panel and the control to the new parameter and refreshes
        /// the button-mode combo. Because it touches named XAML elements, it must not run before
        /// InitializeComponent.
        /// </summary>
        public BridelorCreatorParameter Parameter
        {
            get { return _parameter; }
            set
            {
                _parameter = value;
                MainStackPanel.DataContext = _parameter;
                DataContext = _parameter;
                SetVisibilityButtonMode();
            }
        }

        public BridelorCreatorSequence ParentSequence { get; set; }

        /// <summary>
        /// Leaves Parameter unset, so the data context assigned here stays null until a caller sets
        /// Parameter.
        /// </summary>
        public ParameterEditView()
        {
            InitializeComponent();
            Initialize<ParameterEditViewModel>();

            DataContext = _parameter;
        }

        /// <summary>
        /// Parameter is assigned between InitializeComponent and the view-model setup. The named
        /// controls therefore already exist when the setter enables or disables the button-mode
        /// combo.
        /// </summary>
        public ParameterEditView(BridelorCreatorParameter para)
        {
            InitializeComponent();
            Parameter = para;
            Initialize<ParameterEditViewModel>();
        }

        /// <summary>
        /// Shows the callout below the element that was clicked, using that element as the
        /// placement target. The callout slides in over 0.5 seconds and out over 0.3 seconds, and
        /// both moves use an ease-out bounce of five bounces with bounciness 20.
        /// </summary>
        private static void CalloutService(object sender, RadCallout callout)
        {
            var settings = new CalloutPopupSettings
            {
                Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
                ShowAnimationType = CalloutAnimation.Slide,
                CloseAnimationType = CalloutAnimation.Slide,
                CloseAnimationEasing = new BounceEase { EasingMode = EasingMode.EaseOut, Bounces = 5, Bounciness = 20 },
                ShowAnimationEasing = new BounceEase { EasingMode = EasingMode.EaseOut, Bounces = 5, Bounciness = 20 },
                ShowAnimationDuration = 0.5,
                CloseAnimationDuration = 0.3
            };
            CalloutPopupService.Show(callout, sender as FrameworkElement, settings);
        }

        /// <summary>
        /// Each help handler below builds the same kind of callout: the same opaque background, an
        /// arrow anchor at (0.5, -0.1), a width fitted to its text and content taken from the keyed
        /// data template.
        /// </summary>
        private void ImageHelpHmiDislpayText_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var callout = new RadCallout
            {
                Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
                ContentTemplate = (DataTemplate)Resources["ParameterHmiDisplayText"],
                Width = 500,
                ArrowAnchorPoint = new Point(0.5, -0.1)
            };
            CalloutService(sender, callout);
        }

        private void ImageHelpPlcDataType_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var callout = new RadCallout
            {
                Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
                ContentTemplate = (DataTemplate)Resources["ParameterPlcDataType"],
                Width = 350,
                ArrowAnchorPoint = new Point(0.5, -0.1)
            };
            CalloutService(sender, callout);
        }

        private void ImageHelpInitValue_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var callout = new RadCallout
            {
                Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
                ContentTemplate = (DataTemplate)Resources["ParameterPlcInitialValue"],
                Width = 350,
                ArrowAnchorPoint = new Point(0.5, -0.1)
            };
            CalloutService(sender, callout);
        }

        private void ImageHelpPlcStringLength_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var callout = new RadCallout
            {
                Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
                ContentTemplate = (DataTemplate)Resources["ParameterPlcStringLength"],
                Width = 350,
                ArrowAnchorPoint = new Point(0.5, -0.1)
            };
            CalloutService(sender, callout);
        }

        /// <summary>
        /// This handler shares the ParameterHmiLimits template and the 450 width with the
        /// maximum-limit handler, so both icons show the same help text.
        /// </summary>
        private void ImageHelpLimitMin_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var callout = new RadCallout
            {
                Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
                ContentTemplate = (DataTemplate)Resources["ParameterHmiLimits"],
                Width = 450,
                ArrowAnchorPoint = new Point(0.5, -0.1)
            };
            CalloutService(sender, callout);
        }

        private void ImageHelpLimitMax_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var callout = new RadCallout
            {
                Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
                ContentTemplate = (DataTemplate)Resources["ParameterHmiLimits"],
                Width = 450,
                ArrowAnchorPoint = new Point(0.5, -0.1)
            };
            CalloutService(sender, callout);
        }

        private void ImageHelpUnit_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var callout = new RadCallout
            {
                Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
                ContentTemplate = (DataTemplate)Resources["ParameterHmiUnit"],
                Width = 350,
                ArrowAnchorPoint = new Point(0.5, -0.1)
            };
            CalloutService(sender, callout);
        }

        private void ImageHelpDecimalDigits_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var callout = new RadCallout
            {
                Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
                ContentTemplate = (DataTemplate)Resources["ParameterHmiDecimalDigits"],
                Width = 350,
                ArrowAnchorPoint = new Point(0.5, -0.1)
            };
            CalloutService(sender, callout);
        }

        private void ImageHelpSection_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var callout = new RadCallout
            {
                Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
                ContentTemplate = (DataTemplate)Resources["ParameterHmiSection"],
                Width = 350,
                ArrowAnchorPoint = new Point(0.5, -0.1)
            };
            CalloutService(sender, callout);
        }

        private void ImageHelpButtonMode_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var callout = new RadCallout
            {
                Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
                ContentTemplate = (DataTemplate)Resources["ParameterHmiButtonMode"],
                Width = 350,
                ArrowAnchorPoint = new Point(0.5, -0.1)
            };
            CalloutService(sender, callout);
        }

        /// <summary>
        /// Re-checks the button-mode enable state whenever the data type selection changes.
        /// </summary>
        private void RadComboBoxDataType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            SetVisibilityButtonMode();
        }


        /// <summary>
        /// Despite its name, this changes IsEnabled, not visibility: the combo is enabled only when
        /// the parameter's type is BOOL. With no parameter, the null-conditional yields null, which
        /// does not equal BOOL, so the combo is disabled. A BYTE parameter disables it in the same
        /// way.
        /// </summary>
        private void SetVisibilityButtonMode()
        {
            if (_parameter?.TwinCatDataType == ParameterTwinCatType.BOOL)
            {
                RadComboBoxVarButtonMode.IsEnabled = true;
            }
            else
            {
                RadComboBoxVarButtonMode.IsEnabled = false;
            }
        }

        /// <summary>
        /// Every button action closes the dialog. Only the OK action sets DialogResult true; any
        /// other action, cancel or not, sets it false before the close.
        /// </summary>
        public override void OnButtonClicked(UiActionEventArgs args)
        {
            if (args.UiAction.Equals(Windows.WellKnownUiActionEvents.ButtonOkClicked))
            {
                WindowBehavior.DialogResult = true;
            }
            else
            {
                WindowBehavior.DialogResult = false;
            }
            WindowBehavior.Close();
        }

        /// <summary>
        /// Only clears the unsaved-changes flag and writes nothing anywhere.
        /// </summary>
        public override Task OnSaveAsync()
        {
            HasUnsavedChanges = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// No work is needed on close or reload; both return an already completed task.
        /// </summary>
        public override Task OnClosedAsync()
        {
            return Task.CompletedTask;
        }

        public override Task ReloadAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns an empty list, so this view supplies no button configurations of its own.
        /// </summary>
        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            return new List<WindowButtonConfig>
            {
            };
        }
    }
}
