using Calsavex.AppFactory;
using Bridelor.Project.Storage;

namespace GarreZa.Project.Service
{
    /// <summary>
    /// Überwacht die Verzeichnisse der Projekt auf änderungen.
    /// </summary>
    internal interface IProjectFileWatcher : ISharedService
    {
        /// <summary>
        /// Stops watching all observed project directories.
        /// </summary>
        void Close();

        /// <summary>
        /// Receivers registered here are told about storage changes in the observed projects.
        /// </summary>
        void RegisterReceiver(IStorageChangedInformationReceiver receiver);

        /// <summary>
        /// Takes several projects at once so that one call can cover the whole solution.
        /// </summary>
        void ObserveProjects(params LoadedProjectInfo[] loadedProjectInfos);
    }
}
