using Calsavex.Streams;

namespace GarreZa.Project.Service
{
    /// <summary>
    /// Information about a single file within a Project
    /// </summary>
    internal class ProjectFileTargetInfo
    {
        /// <summary>
        /// The watcher combines this folder with "Seo" to find the development folder to observe.
        /// </summary>
        public string RootFolder { get; set; }
        public string SourceFolder { get; set; }
        public string FullFilePath { get; set; }
    }
}
