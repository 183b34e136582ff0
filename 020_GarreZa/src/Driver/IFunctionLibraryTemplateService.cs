/*
 * Shared service contract over installed function libraries and their templates. It offers lookups
 * by template or library id and adding or updating libraries and templates. It also loads the
 * installed templates and libraries, cleans the libraries folder and saves a library to a given
 * file path. The LibraryChanged event carries the library that changed.
 */
using System.Collections.Generic;
using Amarok.Events;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver;

/// <summary>
/// Handles the installed function libraries and their templates.
/// </summary>
internal interface IFunctionLibraryTemplateService : ISharedService
{
    /// <summary>
    /// Gets raised when a library changed.
    /// </summary>
    Event<FunctionLibraryInstanceDto> LibraryChanged { get; }

    FunctionTemplateDto Get(FunctionTemplateId id);

    FunctionTemplateDto Find(FunctionTemplateId id);

    FunctionLibraryInstanceDto Get(FunctionLibraryId id);

    void Add(FunctionLibraryInstanceDto library);

    void Update(FunctionLibraryInstanceDto library);

    void Update(FunctionTemplateDto template);

    List<FunctionTemplateDto> LoadInstalledDriverTemplates();

    List<FunctionLibraryInstanceDto> LoadInstalledDriverLibraries();

    void CleanLibrariesFolder();

    void Init();

    void SaveLibrary(FunctionLibraryInstanceDto lib, string fullFilePath);
}
