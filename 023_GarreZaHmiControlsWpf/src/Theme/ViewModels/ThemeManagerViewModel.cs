/*
 * Keeps an editable, name-sorted list of wrapped themes in step with a theme controller and tracks
 * which one is selected. InitializeAsync loads every theme from the controller and selects the one
 * named by ThemeConstants.DefaultThemeName; it must run before the controller's events are
 * handled, because those handlers look themes up in the list. Adding changes only the local list,
 * and the save commands push wrappers back through HmiThemeAdapter.ToHmi. Delete and reset work
 * the other way: the command only asks the controller, and the list changes when the ItemDeleted
 * or ItemReset stream reports back to the subscriptions made in the constructor.
 */
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using GarreZa.Hmi.Controls.Wpf.Theme.Helpers;
using GarreZa.Hmi.Controls.Wpf.Theme.ModelWrappers;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GarreZa.Hmi.Controls.Wpf.Theme.ViewModels
{
    public class ThemeManagerViewModel : ViewModelBase
    {
        private IUIThemeController _themeController;
        /// <summary>
        /// Handles returned by the controller's Subscribe calls; Dispose releases them.
        /// </summary>
        private List<IDisposable> _eventSubscriptions;
        private ObservableHmiTheme _selectedTheme;
        private ObservableCollection<ObservableHmiTheme> _themes;

        [Notify]
        public ObservableCollection<ObservableHmiTheme> Themes
        {
            get => _themes;
            internal set
            {
                if (_themes != value)
                {
                    _themes = value;
                    OnPropertyChanged(nameof(Themes));
                }
            }
        }

        [Notify]
        public ObservableHmiTheme SelectedTheme
        {
            get => SelectedTheme_Source;
            // Assigning the same instance does nothing; a new value goes through
            // SelectedTheme_Source, which also raises IsRenameEnabled because that flag derives
            // from the selection.
            set
            {
                if (SelectedTheme_Source != value)
                {
                    SelectedTheme_Source = value;
                    OnPropertyChanged(nameof(SelectedTheme));
                }
            }
        }

        private ObservableHmiTheme SelectedTheme_Source
        {
            get
            {
                return _selectedTheme;
            }
            set
            {
                _selectedTheme = value;
                OnPropertyChanged(nameof(SelectedTheme));
                OnPropertyChanged(nameof(IsRenameEnabled));
            }
        }        

        /// <summary>
        /// Follows the same rule as CanDeleteTheme: false with no selection or while the default
        /// theme is selected.
        /// </summary>
        public bool IsRenameEnabled => CanDeleteTheme;

        public ICommand AddThemeCommand
        {
            get => new RelayCommand(o => true, o => AddTheme());
        }

        public ICommand ResetThemeCommand
        {
            get => new RelayCommand(o => true, o => ResetTheme());
        }

        public ICommand DeleteThemeCommand
        {
            // Every read builds a new command; this one is enabled only while CanDeleteTheme
            // holds, so the default theme cannot be deleted from here.
            get => new RelayCommand(o => CanDeleteTheme, async o => await DeleteThemeAsync());
        }

        public ICommand SaveThemeCommand
        {
            get => new RelayCommand(o => true, async o => await SaveThemeAsync());
        }        

        public ICommand SaveAllThemesCommand
        {
            get => new RelayCommand(o => true, async o => await SaveAllThemesAsync());
        }

        public ThemeManagerViewModel(IUIThemeController themeController)
        {
            _themeController = themeController;
            _eventSubscriptions = new List<IDisposable>();
            SubscribeToEvents();

            Themes = new ObservableCollection<ObservableHmiTheme>();
        }

        public override void Initialize()
        {
            
        }

        public override async Task InitializeAsync()
        {
            // Themes are ordered by Name before wrapping, so the list shows them alphabetically.
            var themes = HmiThemeAdapter.ToObservableHmi((await _themeController.GetAll()).OrderBy(b => b.Name).ToList());
            Themes.Clear();
            Themes = new ObservableCollection<ObservableHmiTheme>(themes);
            // Throws unless exactly one loaded theme has the default name.
            SelectDefaultTheme();

            OnPropertyChanged(nameof(Themes));
            OnPropertyChanged(nameof(SelectedTheme));
        }

        private void SubscribeToEvents()
        {
            var subscription = _themeController.ItemDeleted.Subscribe(themeId => OnThemeDeleted(themeId));
            _eventSubscriptions.Add(subscription);

            _eventSubscriptions.Add(_themeController.ItemReset.Subscribe(isReset => OnThemeReset(isReset)));
        }

        private void UnsubscribeFromEvents()
        {
            foreach (var eventSubscription in _eventSubscriptions)
                eventSubscription.Dispose();
        }

        private void AddTheme()
        {
            var themeName = GetUniqueThemeName("Theme", 1);

            var theme = HmiThemeAdapter.ToObservableHmi(HmiThemeHelper.Create(themeName));
            Themes.Add(theme);
            // The new theme exists only in this list until a save command sends it to the
            // controller.
            SelectedTheme = theme;
        }

        private void ResetTheme()
        {
            // Local values are not touched here; OnThemeReset updates them when ItemReset emits
            // true.
            _themeController.ResetToDefault();
        }

        private void OnThemeReset(bool isReset)
        {
            if (isReset)
            {
                var oldObservableTheme = SelectedTheme;
                var theme = HmiThemeAdapter.ToHmi(oldObservableTheme);
                HmiThemeHelper.ResetToDefaultValues(theme);

                var observableTheme = HmiThemeAdapter.ToObservableHmi(theme);

                // Requires SelectedTheme to be non-null and in Themes; replacing at the same index
                // keeps the reset theme in its sorted position.
                var index = Themes.IndexOf(SelectedTheme);
                Themes[index] = observableTheme;

                RemoveObservableTheme(oldObservableTheme);
                SelectedTheme = observableTheme;
            }
        }

        /// <summary>
        /// Uses an ordinal, case-sensitive comparison, so a theme named "default" can still be
        /// deleted.
        /// </summary>
        private bool CanDeleteTheme => SelectedTheme != null && !SelectedTheme.Name.Equals(ThemeConstants.DefaultThemeName);

        private async Task DeleteThemeAsync()
        {
            await _themeController.Delete(SelectedTheme.ThemeId);
        }

        public async Task SaveAllThemesAsync()
        {
            // Updates run one after another in list order; if one throws, the remaining themes are
            // not saved.
            foreach (var observableTheme in Themes)
            {
                await _themeController.Update(HmiThemeAdapter.ToHmi(observableTheme));
            }
        }

        private async Task SaveThemeAsync()
        {
            await _themeController.Update(HmiThemeAdapter.ToHmi(SelectedTheme));
        }

        private void OnThemeDeleted(ThemeId themeId)
        {
            // The selection moves to the default theme before the deleted theme is removed; Single
            // throws if no theme, or more than one, has that id.
            SelectDefaultTheme();
            RemoveObservableTheme(Themes.Single(t => t.ThemeId.Equals(themeId)));
        }

        private void RemoveObservableTheme(ObservableHmiTheme themeToRemove)
        {            
            Themes.Remove(themeToRemove);
        }

        private void SelectDefaultTheme()
        {
            SelectedTheme = Themes.Single(t => t.Name.Equals(ThemeConstants.DefaultThemeName));
        }

        /// <summary>
        /// Tries suffixes upward from the given one and returns the first free name. With Theme1
        /// and Theme2 taken, both fail and Theme3 is returned; with only Theme2 taken, Theme1 is
        /// returned at once.
        /// </summary>
        private string GetUniqueThemeName(string themeName, int suffix)
        {
            var themeNameToCheckFor = $"{themeName}{suffix}";
            if (Themes.Select(t => t.Name).Contains(themeNameToCheckFor))
            {
                suffix++;
                return GetUniqueThemeName(themeName, suffix);
            }
            return themeNameToCheckFor;
        }

        public override void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
