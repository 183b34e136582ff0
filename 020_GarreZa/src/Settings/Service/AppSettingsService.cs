/*
 * Loads the application settings from a JSON file, saves them back, and raises
 * SettingsChangedEvent when the recent-files list changes. Each operation first ensures a
 * SynchronizeAsyncController exists, then wraps its body in EnterLock and ExitLock. A successful
 * load, or a load that finds no file, leaves LoadedAppSettings set and subscribed to
 * OnSettingsChanged. OnSettingsChanged turns the object's PropertyChanged into a notice tagged
 * with the recent-files id. LoadAppSettings must run before anything reads LoadedAppSettings.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Settings;
using Amarok.Events;
using Calsavex.Logging;
using Calsavex.Aspects.Metalama.Synchronize;

namespace GarreZa.Settings.Service
{
    internal class AppSettingsService : IAppSettingsService, ISharedService
    {
        private readonly ILog _log = Log.Create<AppSettingsService>();
        /// <summary>
        /// Null until LoadAppSettings either succeeds or finds no file; any other load failure
        /// leaves the previous value in place.
        /// </summary>
        private AppSettings? _loadedAppSettings;
        EventSource<AppSettingChangedInformation> _settingsChangedEventSource = new();
        /// <summary>
        /// Created lazily on first use by InitializeFirst or AddRecorder, with this service passed
        /// as its owner.
        /// </summary>
        SynchronizeAsyncController _controller;

        public Event<AppSettingChangedInformation> SettingsChangedEvent => _settingsChangedEventSource.Event;

        private void RaiseEventSettingsChanged(AppSettingChangedInformation changedInfo)
        {
            InitializeFirst();
            _controller?.EnterLock();
            _settingsChangedEventSource.Invoke(changedInfo);
            _controller?.ExitLock();
        }


        public AppSettings? LoadedAppSettings
        {
            get => _loadedAppSettings;
            private set
            {
                InitializeFirst();
                _controller?.EnterLock();
                if (!ReferenceEquals(value, _loadedAppSettings))
                {
                    _loadedAppSettings = value;
                }
                
                _controller?.ExitLock();
            }
        }
        public void LoadAppSettings()
        {
            InitializeFirst();
            _controller?.EnterLock();
            try
            {
                using (StreamReader sr = new(GlobalConstants.AppSettingsFilePath))
                {
                    string fileContent = sr.ReadToEnd();
                    // TypeNameHandling.Auto honours any $type entries written by SaveAppSettings,
                    // so both sides must use the same setting for the round trip to match.
                    LoadedAppSettings = JsonConvert.DeserializeObject<AppSettings>(fileContent,
                        new JsonSerializerSettings
                        {
                            TypeNameHandling = TypeNameHandling.Auto
                        });
                    // This subscription links edits to RecentFiles with SettingsChangedEvent;
                    // without it no change notice would be raised.
                    LoadedAppSettings!.PropertyChanged += OnSettingsChanged;
                }
            }
            catch (FileNotFoundException fe)
            {
                _log.Error($"Error in {nameof(LoadAppSettings)}", fe);
                // A missing file is the first-run case: the service starts from defaults, which
                // SaveAppSettings later writes out.
                LoadedAppSettings = new AppSettings();
                LoadedAppSettings.PropertyChanged += OnSettingsChanged;
            }
            catch (Exception e)
            {
                _log.Error($"Error in {nameof(LoadAppSettings)}", e);
                // Any other failure keeps the previous LoadedAppSettings, logs the error and shows
                // a message to the user.
                BridelorMessageBox.ShowErrorMessageToConfirm("Error occured during loading app settings file!");
            }

            _controller?.ExitLock();
        }

        public void SaveAppSettings()
        {
            InitializeFirst();
            _controller?.EnterLock();
            try
            {
                // Before any load LoadedAppSettings is null, and the file is then left untouched.
                if (LoadedAppSettings is not null)
                {
                    // File.CreateText truncates an existing file, so the whole settings object is
                    // rewritten on each save.
                    using (StreamWriter sw = File.CreateText(GlobalConstants.AppSettingsFilePath))
                    {
                        string fileContent = JsonConvert.SerializeObject(LoadedAppSettings, Formatting.Indented,
                            new JsonSerializerSettings
                            {
                                TypeNameHandling = TypeNameHandling.Auto
                            });
                        sw.Write(fileContent);
                        sw.Flush();
                    }
                }
            }
            catch (Exception e)
            {
                _log.Error($"Error in {nameof(SaveAppSettings)}", e);
                BridelorMessageBox.ShowErrorMessageToConfirm("Error occured during saving app settings file!");
            }

            _controller?.ExitLock();
        }

        private void OnSettingsChanged(object? sender, PropertyChangedEventArgs e)
        {
            InitializeFirst();
            _controller?.EnterLock();
            // Matches by substring, so the collection's RecentFiles notification maps to the
            // RecentOpenedProjectFiles id. The notice carries no old or new value.
            if (e.PropertyName.ToString().Contains(nameof(AppSettings.RecentFiles)))
            {
                RaiseEventSettingsChanged(
                    AppSettingChangedInformation.Create(
                        WellknownAppSettingIds.RecentOpenedProjectFiles));
            }

            _controller?.ExitLock();
        }
        /// <summary>
        /// Same lazy creation as InitializeFirst, exposed publicly; calling it again keeps the
        /// first controller.
        /// </summary>
        public void AddRecorder()
        {
            if (_controller is null)
            {
                _controller = new(this);
            }
        }
        private void InitializeFirst()
        {
            if (_controller is null)
            {
                _controller = new(this);
            }
        }
    }
}
