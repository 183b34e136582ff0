/*
 * Plain settings object that is serialized to and from JSON elsewhere. Only edits to the
 * recent-files list are reported through PropertyChanged; every other property is a plain
 * auto-property that raises nothing.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace GarreZa
{
    public class AppSettings : INotifyPropertyChanged
    {
        public AppSettings()
        {
            RecentFiles = new ObservableCollection<string>();
            // Forwards any add, remove, move or reset on the list as a PropertyChanged named
            // RecentFiles.
            RecentFiles.CollectionChanged += RecentFiles_CollectionChanged;
        }

        /// <summary>
        /// The sender passed on is the collection itself, not this settings object.
        /// </summary>
        private void RecentFiles_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) =>
            PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(nameof(RecentFiles)));

        public ObservableCollection<string> RecentFiles { get; set; }
        public string HmiGenerationPath { get; set; }
        public string LastPlcCodePath { get; set; }
        public string LastSequenceExportPath { get; set; }
        public string LastSequenceImportPath { get; set; }
        public string LastParameterSnapshotImportPath { get; set; }
        public bool OpenExplorerPLC { get; set; }
        public bool OpenExplorerHMI { get; set; }
        public bool CompressProjectFile { get; set; }
        public string TrailEmailAddress { get; set; }
        public event PropertyChangedEventHandler? PropertyChanged;
    }
}
