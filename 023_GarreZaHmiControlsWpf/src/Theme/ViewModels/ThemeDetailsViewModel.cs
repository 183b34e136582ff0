/*
 * Holds one visibility flag per theme detail field so that the details view can bind to them and
 * show only the fields that fit the current theme type. Each flag can be read by anyone but only
 * set from within this assembly, which ThemeDetailsUserControl does whenever its theme changes.
 * Every setter stores the value and raises PropertyChanged for that flag with no equality check,
 * so a bound view re-reads the flag even when the value stays the same.
 */
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Hmi.Controls.Wpf.Theme.ViewModels
{
    internal class ThemeDetailsViewModel : ViewModelBase
    {
        /// <summary>
        /// All flags default to false, so every detail field is hidden until the owning control
        /// sets them.
        /// </summary>
        private bool _isFontFamilyVisible;
        private bool _isFontSizeVisible;
        private bool _isOutlineWidthVisible;
        private bool _isOutlineStyleVisible;
        private bool _isOutlineColorVisible;
        private bool _isBorderWidthVisible;
        private bool _isBorderStyleVisible;
        private bool _isBorderColorVisible;
        private bool _isSecondaryColorVisible;
        private bool _isLinkColorVisible;
        private bool _isLinkVisitedColorVisible;        
        private bool _isLinkHoverColorVisible;
        private bool _isLinkHoverBackgroundColorVisible;
        private bool _isLinkActiveColorVisible;
        private bool _isLinkActiveBackgroundColorVisible;

        /// <summary>
        /// Shared by labelled control themes and the navigation theme; the control sets it from two
        /// of its helpers, so whichever helper is called last decides its value.
        /// </summary>
        public bool IsFontFamilyVisible
        {
            get { return _isFontFamilyVisible; }
            internal set
            {
                _isFontFamilyVisible = value;
                OnPropertyChanged(nameof(IsFontFamilyVisible));
            }
        }

        /// <summary>
        /// Always set together with IsFontFamilyVisible, so the two share a value after each theme
        /// change.
        /// </summary>
        public bool IsFontSizeVisible
        {
            get { return _isFontSizeVisible; }
            internal set
            {
                _isFontSizeVisible = value;
                OnPropertyChanged(nameof(IsFontSizeVisible));
            }
        }

        /// <summary>
        /// Set as one group with the other outline and border flags; all six share a value after
        /// each theme change.
        /// </summary>
        public bool IsOutlineWidthVisible
        {
            get { return _isOutlineWidthVisible; }
            internal set
            {
                _isOutlineWidthVisible = value;
                OnPropertyChanged(nameof(IsOutlineWidthVisible));
            }
        }

        public bool IsOutlineStyleVisible
        {
            get { return _isOutlineStyleVisible; }
            internal set
            {
                _isOutlineStyleVisible = value;
                OnPropertyChanged(nameof(IsOutlineStyleVisible));
            }
        }

        public bool IsOutlineColorVisible
        {
            get { return _isOutlineColorVisible; }
            internal set
            {
                _isOutlineColorVisible = value;
                OnPropertyChanged(nameof(IsOutlineColorVisible));
            }
        }

        public bool IsBorderWidthVisible
        {
            get { return _isBorderWidthVisible; }
            internal set
            {
                _isBorderWidthVisible = value;
                OnPropertyChanged(nameof(IsBorderWidthVisible));
            }
        }

        public bool IsBorderStyleVisible
        {
            get { return _isBorderStyleVisible; }
            internal set
            {
                _isBorderStyleVisible = value;
                OnPropertyChanged(nameof(IsBorderStyleVisible));
            }
        }

        public bool IsBorderColorVisible
        {
            get { return _isBorderColorVisible; }
            internal set
            {
                _isBorderColorVisible = value;
                OnPropertyChanged(nameof(IsBorderColorVisible));
            }
        }

        /// <summary>
        /// Shown only for navigation themes; set as one group with the six link flags and the font
        /// flags.
        /// </summary>
        public bool IsSecondaryColorVisible
        {
            get { return _isSecondaryColorVisible; }
            internal set
            {
                _isSecondaryColorVisible = value;
                OnPropertyChanged(nameof(IsSecondaryColorVisible));
            }
        }

        public bool IsLinkColorVisible
        {
            get { return _isLinkColorVisible; }
            internal set
            {
                _isLinkColorVisible = value;
                OnPropertyChanged(nameof(IsLinkColorVisible));
            }
        }

        public bool IsLinkVisitedColorVisible
        {
            get { return _isLinkVisitedColorVisible; }
            internal set
            {
                _isLinkVisitedColorVisible = value;
                OnPropertyChanged(nameof(IsLinkVisitedColorVisible));
            }
        }

        public bool IsLinkHoverColorVisible
        {
            get { return _isLinkHoverColorVisible; }
            internal set
            {
                _isLinkHoverColorVisible = value;
                OnPropertyChanged(nameof(IsLinkHoverColorVisible));
            }
        }

        public bool IsLinkHoverBackgroundColorVisible
        {
            get { return _isLinkHoverBackgroundColorVisible; }
            internal set
            {
                _isLinkHoverBackgroundColorVisible = value;
                OnPropertyChanged(nameof(IsLinkHoverBackgroundColorVisible));
            }
        }

        public bool IsLinkActiveColorVisible
        {
            get { return _isLinkActiveColorVisible; }
            internal set
            {
                _isLinkActiveColorVisible = value;
                OnPropertyChanged(nameof(IsLinkActiveColorVisible));
            }
        }

        public bool IsLinkActiveBackgroundColorVisible
        {
            get { return _isLinkActiveBackgroundColorVisible; }
            internal set
            {
                _isLinkActiveBackgroundColorVisible = value;
                OnPropertyChanged(nameof(IsLinkActiveBackgroundColorVisible));
            }
        }

        /// <summary>
        /// No setup is needed because the flags start hidden and are driven from outside.
        /// </summary>
        public override void Initialize()
        {
            
        }

        /// <summary>
        /// Returns an already completed task, so awaiting it finishes without yielding.
        /// </summary>
        public override Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Holds no subscriptions or other resources to release.
        /// </summary>
        public override void Dispose()
        {
            
        }
    }
}
