/*
 * Code-behind for a confirmation dialog with three outcomes, which it returns to the caller
 * through its hosting window: DialogResult true with Tag true for delete-all, DialogResult true
 * with Tag false for delete-this, and DialogResult false for cancel.
 */
using GarreZa.Windows;
using System;
using System.Collections.Generic;

namespace GarreZa.Pages.Drivers.View
{

    public partial class DeleteDriverView
    {

        public DeleteDriverView()
        {
            InitializeComponent();
            Initialize<ViewModel.DeleteDriverViewModel>();
        }

        /// <summary>
        /// Fixed GUIDs make these ids stable values that OnButtonClicked compares incoming clicks
        /// against.
        /// </summary>
        public static UiActionId ButtonDeleteAllClicked { get; } = new(Guid.Parse("3bfa9302-aafa-431c-95f7-1d2fb3752c8d"));
        public static UiActionId ButtonDeleteThisClicked { get; } = new(Guid.Parse("ae37d949-927e-4977-902b-fa36f8cd81f1"));
        public string MainText { get => TextBlockMain.Text; set => TextBlockMain.Text = value; }

        /// <summary>
        /// Returns an empty list, so this view contributes no window buttons of its own.
        /// </summary>
        public override IEnumerable<WindowButtonConfig> GetButtons() => new List<WindowButtonConfig>();

        public override void OnButtonClicked(UiActionEventArgs args)
        {
            if (args.ButtonId.Equals(ButtonDeleteAllClicked))
            {
                // Tag is set before Close so the caller can tell the two delete choices apart once
                // the dialog returns.
                WindowBehavior.Tag = true;
                WindowBehavior.DialogResult = true;
                WindowBehavior.Close();
            }
            if (args.ButtonId.Equals(ButtonDeleteThisClicked))
            {
                WindowBehavior.Tag = false;
                WindowBehavior.DialogResult = true;
                WindowBehavior.Close();
            }
            if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
            {
                WindowBehavior.DialogResult = false;
                WindowBehavior.Close();
            }

        }
        public override void OnClosed()
        {
        }
    }
}
