/*
 * A WPF style selector for Telerik grid cells that gives zone items BackgroundStyle and every
 * other item DefaultStyle. Both styles are created lazily from the "GridViewCellStyle" resource
 * with no setters of their own, and each is cached in its own field.
 */
using Bridelor.Core;
using Telerik.Windows.Controls.GridView;
using System.Windows.Controls;
using System.Windows;

namespace GarreZa
{
    /// <summary>
    /// Selektor definuje stle pro zobrazeni cell
    /// </summary>
    public class ZoneCrossInterlockStyleSelector : StyleSelector
    {
        #region Fields
        private Style? defaultStyle;
        private Style? backgroundStyle;
        #endregion

        #region methods
        /// <inheritdoc/>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // A null item also fails this type test and receives DefaultStyle.
            if (item is not BridelorCreatorZoneBase)
            {
                return DefaultStyle;
            }

            return BackgroundStyle;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Defaultni styl
        /// </summary>
        public Style DefaultStyle
        {
            get
            {
                if (defaultStyle is null)
                {
                    // The Style(Type, Style) constructor sets BasedOn. FindResource throws if
                    // "GridViewCellStyle" cannot be found.
                    defaultStyle = new(typeof(GridViewCell), (Style)Application.Current.FindResource("GridViewCellStyle"));

                }
                return defaultStyle;
            }
        }

        /// <summary>
        /// Returned for every BridelorCreatorZoneBase item. It is built once and reused.
        /// </summary>
        public Style BackgroundStyle
        {
            get
            {
                if (backgroundStyle is null)
                {
                    // Built the same way as DefaultStyle, but as a separate instance, so the two
                    // can be changed independently.
                    backgroundStyle = new(typeof(GridViewCell), (Style)Application.Current.FindResource("GridViewCellStyle"));
                }
                return backgroundStyle;
            }
        }
        #endregion
    }
}
