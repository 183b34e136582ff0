/*
 * Edits a BridelorCreatorParameterHistorySettings object in a dialog hosted by a
 * ContainerWindowUserControl window. The caller assigns ParameterHistorySettings, which becomes
 * the binding source for the XAML, and reads DialogResult after the window closes. The OK action
 * sets DialogResult true and closes the window, and OnClosed sets it false.
 */
namespace GarreZa.Pages.Parameters.View
{
    using Calsavex.AppFactory;
    using Bridelor.Core;
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using GarreZa.Windows;

    /// <summary>
    /// Interaction logic for ParameterHistoryEditView.xaml
    /// </summary>
    public partial class ParameterHistoryEditView : ContainerWindowUserControl
    {
        private BridelorCreatorParameterHistorySettings _parameter;

        /* Ctor */
        public ParameterHistoryEditView()
        {
            InitializeComponent();
            base.Initialize<ViewModel.ParameterHistoryEditViewModel>();
        }

        public BridelorCreatorParameterHistorySettings ParameterHistorySettings
        {
            get => _parameter;
            set
            {
                _parameter = value;

                // Replacing the DataContext makes the bindings read and write the assigned
                // settings instance directly.
                base.DataContext = _parameter;
            }
        }

        #region Overrides of ContainerWindowUserControl

        public override void OnButtonClicked(UiActionEventArgs args)
        {
            if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonOkClicked))
            {
                WindowBehavior.DialogResult = true;
                WindowBehavior.Close();
            }
        }

        public override void OnClosed()
        {
            WindowBehavior.DialogResult = false;
        }

        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            // The list is empty, so the dialog adds no buttons of its own here.
            var buttons = new List<WindowButtonConfig>();

            return buttons;
        }

        #endregion
    }
}
