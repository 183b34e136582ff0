/*
 * Keeps function libraries as files in DriverConstants.SubFolderPathLibraries. Init creates the
 * driver root and libraries folders and sets Global.StudioDriversPath. Every read reloads all
 * libraries from that folder through FunctionFileHelper.ReadItemsFromPath, and template lookups
 * scan the templates of all loaded libraries. Updating a library or one of its templates rewrites
 * the library's file, named after its Id Guid with a .seolib extension, and then raises
 * LibraryChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage.Repository;

namespace GarreZa.Driver.Services
{
    [Synchronize]
    internal class FunctionLibraryTemplateService : IFunctionLibraryTemplateService, ISharedService
    {
        private readonly ILog _log = Log.Create<FunctionLibraryTemplateService>();

        /// <summary>
        /// Source behind LibraryChanged; subscribers attach through the Event property, and Invoke
        /// on this source notifies them.
        /// </summary>
        public EventSource<FunctionLibraryInstanceDto> _libraryChangedSource = new EventSource<FunctionLibraryInstanceDto>();

        public Event<FunctionLibraryInstanceDto> LibraryChanged
        {
            get { return this._libraryChangedSource.Event; }
        }

        /// <summary>
        /// Within this class it is called only by Update(FunctionLibraryInstanceDto), after the
        /// library file has been written.
        /// </summary>
        [ExitLockSynchronization]
        public void RaiseEventLibraryChanged(FunctionLibraryInstanceDto library)
        {
            this._libraryChangedSource.Invoke(library);
        }

        /// <summary>
        /// SaveLibrary does not create the libraries folder itself, unlike the load and clean
        /// methods, so Init is expected to run before the first save.
        /// </summary>
        public void Init()
        {
            this.InitFolderStructure();
            Global.StudioDriversPath = DriverConstants.RootPathDrivers;
        }

        public void Add(FunctionLibraryInstanceDto library)
        {
        }

        /// <summary>
        /// Saving before raising the event means a handler that reloads from disk already sees the
        /// new content.
        /// </summary>
        public void Update(FunctionLibraryInstanceDto library)
        {
            this.SaveLibrary(library);
            this.RaiseEventLibraryChanged(library);
        }

        private void SaveLibrary(FunctionLibraryInstanceDto lib)
        {
            // Example: a library whose Id Guid is G is written to G.seolib in the libraries
            // folder, replacing an earlier file for the same Id.
            string fileName = $"{lib.Id.Guid}.seolib";
            string fullPath = Path.Combine(DriverConstants.SubFolderPathLibraries, fileName);
            FunctionFileHelper.Save(lib, fullPath);
        }

        /// <summary>
        /// Writes to any caller-chosen path and raises no event, unlike Update.
        /// </summary>
        public void SaveLibrary(FunctionLibraryInstanceDto lib, string fullFilePath)
        {
            FunctionFileHelper.Save(lib, fullFilePath);
        }

        public void CleanLibrariesFolder()
        {
            // Creating the folder first keeps Directory.GetFiles from throwing
            // DirectoryNotFoundException.
            if (!Directory.Exists(DriverConstants.SubFolderPathLibraries))
            {
                Directory.CreateDirectory(DriverConstants.SubFolderPathLibraries);
            }

            // GetFiles lists top-level files only, so subfolders and their contents are left in
            // place.
            string[] filesInFolder = Directory.GetFiles(DriverConstants.SubFolderPathLibraries);
            foreach (string file in filesInFolder)
            {
                File.Delete(file);
            }
        }

        #region Get methods
        public List<FunctionLibraryInstanceDto> LoadInstalledDriverLibraries()
        {
            if (!Directory.Exists(DriverConstants.SubFolderPathLibraries))
            {
                Directory.CreateDirectory(DriverConstants.SubFolderPathLibraries);
            }

            List<FunctionLibraryInstanceDto> driverLibraries =
                FunctionFileHelper.ReadItemsFromPath(DriverConstants.SubFolderPathLibraries);

            return driverLibraries;
        }

        /// <inheritdoc cref="IFunctionLibraryTemplateService.Get(Bridelor.Project.Model.Ids.FunctionLibraryId)"/>
        FunctionLibraryInstanceDto IFunctionLibraryTemplateService.Get(FunctionLibraryId id)
        {
            // Reached only through the interface; it matches on TemplateId rather than Id and
            // throws ArgumentException when no installed library matches.
            List<FunctionLibraryInstanceDto> allLibraries = LoadInstalledDriverLibraries();
            foreach (FunctionLibraryInstanceDto library in allLibraries)
            {
                if (library.TemplateId == id)
                {
                    return library;
                }
            }

            throw new ArgumentException($"Id = {id} does not exist in installed libraries.");
        }


        private void InitFolderStructure()
        {
            // Root is listed before the libraries subfolder, though CreateDirectory also builds
            // any missing parent folders.
            var foldersToCreate = new List<string>()
            {
                DriverConstants.RootPathDrivers,
                DriverConstants.SubFolderPathLibraries,
            };
            foreach (string folder in foldersToCreate)
            {
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
            }
        }

        /// <inheritdoc cref="IFunctionLibraryTemplateService.Update(FunctionTemplateDto)"/>
        public void Update(FunctionTemplateDto template)
        {
            // Reloads all libraries and replaces the template in the first library containing one
            // with the same Id, then saves that library and raises the event; libraries after the
            // first match are not touched.
            List<FunctionLibraryInstanceDto> allLibraries = LoadInstalledDriverLibraries();
            foreach (FunctionLibraryInstanceDto library in allLibraries)
            {
                // The ToList copy is used only to find the index, and the replacement is written
                // through the library's own Templates list.
                int templateIndex =
                    library.Templates.ToList().FindIndex(temp => temp.Id == template.Id);

                if (templateIndex != -1)
                {
                    library.Templates[templateIndex] = template;
                    Update(library);
                    return;
                }
            }

            // Reached only when no loaded library contains a template with this Id, so nothing is
            // written.
            throw new ArgumentException($"Template with Id = {template.Id} does not exist in installed libraries.");
        }


        /// <summary>
        /// Concatenates templates in library order, so a template Id present in two libraries
        /// appears twice.
        /// </summary>
        public List<FunctionTemplateDto> LoadInstalledDriverTemplates()
        {
            var templates = new List<FunctionTemplateDto>();
            var driverLibraries = LoadInstalledDriverLibraries();
            foreach (FunctionLibraryInstanceDto library in driverLibraries)
            {
                templates.AddRange(library.Templates);
            }

            return templates;
        }

        /// <inheritdoc cref="IFunctionLibraryTemplateService.Get(FunctionTemplateId)"/>
        public FunctionTemplateDto Get(FunctionTemplateId id)
        {
            // List.Find returns default when no template matches, so no exception is thrown for an
            // unknown id.
            List<FunctionTemplateDto> templates = LoadInstalledDriverTemplates();

            FunctionTemplateDto targetTemplate = templates.Find((template) => template.Id.Equals(id));

            return targetTemplate;
        }

        /// <inheritdoc cref="IFunctionLibraryTemplateService.Get(FunctionTemplateId)"/>
        public FunctionTemplateDto Find(FunctionTemplateId id)
        {
            // Uses the same lookup as Get and likewise returns default for an unknown id.
            List<FunctionTemplateDto> templates = LoadInstalledDriverTemplates();

            FunctionTemplateDto targetTemplate = templates.Find((template) => template.Id.Equals(id));

            return targetTemplate;
        }
        #endregion
    }
}
