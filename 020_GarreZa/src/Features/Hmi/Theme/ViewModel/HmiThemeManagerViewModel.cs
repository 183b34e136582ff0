/*
 * Wraps a ThemeManagerViewModel that the hosting view supplies and forwards save, async
 * initialization and disposal to it. Each forward is skipped while the inner view model is null.
 */
using GarreZa.Features.Hmi.Theme.Controller;
using GarreZa.Hmi.Controls.Wpf.Theme.Helpers;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;
using GarreZa.Hmi.Controls.Wpf.Theme.ViewModels;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace GarreZa.Features.Hmi.Theme.ViewModel;

internal class HmiThemeManagerViewModel : Calsavex.Wpf.ViewModel.ViewModelBase
{
    private ThemeManagerViewModel _themeManagerViewModel;
    internal ThemeManagerViewModel ThemeManagerViewModel
    {
        get
        {
            return _themeManagerViewModel;
        }

        set
        {
            // Assigning the same instance again raises no change notification.
            if (Equals(_themeManagerViewModel, value))
            {
                return;
            }

            _themeManagerViewModel = value;
            OnPropertyChanged();
        }
    }

    internal async Task OnSaveAsync()
    {
        if (ThemeManagerViewModel != null)
        {
            await ThemeManagerViewModel.SaveAllThemesAsync();
        }
    }

    public override void Initialize()
    {
    }

    /// <summary>
    /// Does nothing if called before the view sets ThemeManagerViewModel.
    /// </summary>
    public override async System.Threading.Tasks.Task InitializeAsync()
    {
        if (ThemeManagerViewModel != null)
        {
            await ThemeManagerViewModel.InitializeAsync();
        }
    }

    /// <summary>
    /// Disposing this view model also disposes the inner view model it was handed.
    /// </summary>
    public override void Dispose()
    {
        if (ThemeManagerViewModel != null)
        {
            ThemeManagerViewModel.Dispose();
        }
    }
}
