/*
 * Turns each ribbon button click and each color picker change into one call on a shared Mediator.
 * The control keeps no state of its own beyond that reference. The sender and event arguments are
 * never passed on. Its view model is attached once, in the constructor, after the XAML is loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Wpf.View;
using GarreZa.Pages.HmiPages.ViewModel;
using WpfColor = System.Windows.Media.Color;

namespace GarreZa.Pages.HmiPages.View
{
    /// <summary>
    /// Interaction logic for HmiPageHeaderView.xaml
    /// </summary>
    public partial class HmiPageHeaderView : UserControlBase
    {
        /// <summary>
        /// Assigned from outside the control. It must be set before any handler below fires, or the
        /// call throws NullReferenceException.
        /// </summary>
        public Mediator Mediator { get; set; }

        public HmiPageHeaderView()
        {
            this.InitializeComponent();
            this.Initialize<HmiPageHeaderViewModel>();
        }

        private void RadRibbonButtonAddShapeLamp_Click(object sender, RoutedEventArgs e)
        {
            this.Mediator.AddLampShape();
        }

        private void RadRibbonButtonAddTextBox_Click(object sender, RoutedEventArgs e)
        {
            this.Mediator.AddTextShape();
        }

        private void RadRibbonButtonAddLabel_Click(object sender, RoutedEventArgs e)
        {
            this.Mediator.AddLabelShape();
        }

        private void RadRibbonButtonAddButton_Click(object sender, RoutedEventArgs e)
        {
            this.Mediator.AddButtonShape();
        }

        private void RadRibbonButtonAddStaticPicture_Click(object sender, RoutedEventArgs e)
        {
            this.Mediator.AddStaticPicture();
        }

        private void RadRibbonButtonAddSwitchingPicture(object sender, RoutedEventArgs e)
        {
            this.Mediator.AddSwitchingPicture();
        }

        private void RadRibbonButtonBind_Click(object sender, RoutedEventArgs e)
        {
            this.Mediator.AddBind();
        }

        /// <summary>
        /// The selected color is not read here. Both picker handlers only tell the Mediator that a
        /// change happened.
        /// </summary>
        private void RadColorPickerBackground_SelectedColorChanged(object sender, EventArgs e)
        {
            this.Mediator.BackgroundColorChanged();
        }

        private void RadColorPickerForeground_SelectedColorChanged(object sender, EventArgs e)
        {
            this.Mediator.ForegroundColorChanged();
        }
    }
}
