/*
 * Shows general theme settings for the GeneralTheme object held in the GeneralThemeDetails
 * dependency property, which the view binds to.
 */
using GarreZa.Hmi.Controls.Wpf.Theme.Models;
using Calsavex.Wpf.View;
using System.Windows;

namespace GarreZa.Hmi.Controls.Wpf.Theme.UserControls
{
    public partial class GeneralThemeDetailsUserControl : UserControlBase
    {
        public GeneralThemeDetailsUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so the default is null and no change callback runs; unlike
        /// ThemeDetailsUserControl, this control does not react to changes in code.
        /// </summary>
        public static readonly DependencyProperty GeneralThemeDetailsProperty =
            DependencyProperty.Register("GeneralThemeDetails",
            typeof(GeneralTheme), typeof(GeneralThemeDetailsUserControl));

        public GeneralTheme GeneralThemeDetails
        {
            get
            {
                return (GeneralTheme)GetValue(GeneralThemeDetailsProperty);
            }
            set
            {
                SetValue(GeneralThemeDetailsProperty, value);
            }
        }
    }
}
