/*
 * A WPF style selector for Telerik grid cells that highlights the row whose step item has
 * IsActualStep set. It gives every other item, including null, a plain cell style. Both styles are
 * built the first time their property is read and then cached, so every later call returns the
 * same Style instance.
 */
using Bridelor.Core;
using Telerik.Windows.Controls.GridView;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace GarreZa
{
    /// <summary>
    /// Selektor definujici stle pro zobrazeni aktualniho kroku v monitorovani
    /// </summary>
    public class StepMonitoringStyleSelector : StyleSelector
    {
        private Style? defaultStyle;
        private Style? isActualStepStyle;

        /// <inheritdoc/>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // A null item also fails this type test, so null rows get DefaultStyle rather than
            // causing an exception.
            if (item is not BridelorCreatorStepBase)
            {
                return DefaultStyle;
            }

            // This cast cannot fail, because the check above already returned for every other
            // type.
            var cellItem = (BridelorCreatorStepBase)item;
            // IsActualStep is read each time the grid asks for a style, so the highlight follows
            // whichever step currently has the flag.
            if (cellItem.IsActualStep)
            {
                return IsActualStepStyle;
            }
            return DefaultStyle;
        }

        /// <summary>
        /// Defaultni styl
        /// </summary>
        public Style DefaultStyle
        {
            get
            {
                if (defaultStyle is null)
                {
                    // The default style targets GridViewCell and adds no setters of its own.
                    defaultStyle = new(typeof(GridViewCell));
                }
                return defaultStyle;
            }
        }

        /// <summary>
        /// Styl pro aktualni step
        /// </summary>
        public Style IsActualStepStyle
        {
            get
            {
                if (isActualStepStyle is null)
                {
                    // The WPF LinearGradientBrush(start, end, angle) constructor with 90 degrees
                    // runs the gradient top to bottom. Both stops share one RGB value, with alpha
                    // falling from 50 to 30 of 255, so the tint is faint and fades slightly
                    // downward.
                    isActualStepStyle = new(typeof(GridViewCell));
                    isActualStepStyle.Setters.Add(new Setter(Control.BackgroundProperty,
                        new LinearGradientBrush
                        (
                            Color.FromArgb(50, 218, 165, 20),
                            Color.FromArgb(30, 218, 165, 20),
                            90
                        )
                    ));
                }
                return isActualStepStyle;
            }
        }
    }
}
