/*
 * Displays the details of a theme and, whenever the bound ThemeDetails value changes, switches the
 * field visibility flags on its view model to match the theme's runtime type. The static
 * property-changed callback forwards to an instance handler, which picks one branch and calls the
 * three group setters. Font family and font size belong to two groups, so within each branch the
 * group that hides them is called before the group that shows them.
 */
using Calsavex.Wpf.View;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;
using GarreZa.Hmi.Controls.Wpf.Theme.ViewModels;
using System.Windows;

namespace GarreZa.Hmi.Controls.Wpf.Theme.UserControls
{
    public partial class ThemeDetailsUserControl : UserControlBase
    {
        /// <summary>
        /// Obtained in the constructor after InitializeComponent; every visibility setter below
        /// writes to this instance.
        /// </summary>
        private ThemeDetailsViewModel _themeDetailsViewModel;

        public ThemeDetailsUserControl()
        {
            InitializeComponent();
            _themeDetailsViewModel = Initialize<ThemeDetailsViewModel>();
        }

        public static readonly DependencyProperty ThemeDetailsProperty =
            DependencyProperty.Register("ThemeDetails",
            typeof(ThemeBase), typeof(ThemeDetailsUserControl),
            new PropertyMetadata(null, new PropertyChangedCallback(OnThemeChanged)));

        public ThemeBase ThemeDetails
        {
            get
            {
                return (ThemeBase)GetValue(ThemeDetailsProperty);
            }
            set
            {
                SetValue(ThemeDetailsProperty, value);
            }
        }

        /// <summary>
        /// Does nothing when the sender is not a ThemeDetailsUserControl.
        /// </summary>
        private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ThemeDetailsUserControl)?.OnThemeChanged(e);
        }

        private void OnThemeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Types are tested in this order and the first match wins, so a value matching several
            // types takes the earliest branch. Null or any other type hides every group.
            if (e.NewValue is ControlThemeBaseWithLabel)
            {
                // Navigation is cleared first so that the following with-label call leaves font
                // family and size shown.
                SetNavigationThemeVisibility(false);
                SetControlThemeBaseWithLabelVisibility(true);
                SetControlThemeBaseVisibility(true);
            }
            else if (e.NewValue is ControlThemeBase)
            {
                // With-label is cleared after navigation, so the font fields end up hidden for
                // plain control themes.
                SetNavigationThemeVisibility(false);
                SetControlThemeBaseWithLabelVisibility(false);
                SetControlThemeBaseVisibility(true);
            }
            else if (e.NewValue is NavigationTheme)
            {
                // Both groups that include font fields are cleared before the navigation group
                // turns them back on; swapping the order would hide the fonts for navigation
                // themes.
                SetControlThemeBaseWithLabelVisibility(false);
                SetControlThemeBaseVisibility(false);
                SetNavigationThemeVisibility(true);
            }
            else
            {
                SetNavigationThemeVisibility(false);
                SetControlThemeBaseWithLabelVisibility(false);
                SetControlThemeBaseVisibility(false);
            }
        }

        private void SetControlThemeBaseWithLabelVisibility(bool isVisible)
        {
            _themeDetailsViewModel.IsFontFamilyVisible = isVisible;
            _themeDetailsViewModel.IsFontSizeVisible = isVisible;
        }

        private void SetControlThemeBaseVisibility(bool isVisible)
        {
            _themeDetailsViewModel.IsOutlineWidthVisible = isVisible;
            _themeDetailsViewModel.IsOutlineStyleVisible = isVisible;
            _themeDetailsViewModel.IsOutlineColorVisible = isVisible;
            _themeDetailsViewModel.IsBorderWidthVisible = isVisible;
            _themeDetailsViewModel.IsBorderStyleVisible = isVisible;
            _themeDetailsViewModel.IsBorderColorVisible = isVisible;
        }

        private void SetNavigationThemeVisibility(bool isVisible)
        {
            _themeDetailsViewModel.IsSecondaryColorVisible = isVisible;
            _themeDetailsViewModel.IsLinkColorVisible = isVisible;
            _themeDetailsViewModel.IsLinkVisitedColorVisible = isVisible;
            _themeDetailsViewModel.IsLinkHoverColorVisible = isVisible;
            _themeDetailsViewModel.IsLinkHoverBackgroundColorVisible = isVisible;
            _themeDetailsViewModel.IsLinkActiveColorVisible = isVisible;
            _themeDetailsViewModel.IsLinkActiveBackgroundColorVisible = isVisible;
            _themeDetailsViewModel.IsFontFamilyVisible = isVisible;
            _themeDetailsViewModel.IsFontSizeVisible = isVisible;
        }
    }
}
