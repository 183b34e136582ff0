using System.Collections.Generic;
using System.Threading.Tasks;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver.Services;

/// <summary>
/// Holds our Reference Description Elemtns
/// </summary>
  internal interface  IFunctionReferenceProjectService :  Calsavex.AppFactory.ISharedService
{
    #region Interface Templates

    /// <summary>
    /// Get and Find are both offered for interfaces; choose deliberately, since which one tolerates
    /// a missing id is not given here.
    /// </summary>
    Task<FunctionInterfaceDto> Get(FunctionInterfaceId id) ;

    Task<FunctionInterfaceDto> Find(FunctionInterfaceId id);
    #endregion

    #region Templates

    /// <summary>
    /// Tries to find a TemplateDto related to a Template Id
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Task<FunctionTemplateDto> Get(FunctionTemplateId id);

    /// <summary>
    /// Tries to find a TemplateDto related to a Template Id
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Task<FunctionTemplateDto> Find(FunctionTemplateId id);
    #endregion

    #region Libraries

    /// <summary>
    /// Finds the Library by its Reference Id ( inside instance id value)
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Task<FunctionLibraryInstanceDto> Get(FunctionLibraryInstanceId id) ;

    /// <summary>
    /// Finds all Libraries inside a project configuration
    /// </summary>
    /// <returns></returns>
    Task<List<FunctionLibraryInstanceDto>> GetAllLibraries(ProjectConfigurationId projectId);
    #endregion

    #region Templates

    /// <summary>
    /// Gets all templates in a project configuration
    /// </summary>
    /// <returns></returns>
    Task<List<FunctionTemplateDto>> GetAllTemplates(ProjectConfigurationId projectId);

    /// <summary>
    /// Gets all templates that are function lite
    /// </summary>
    /// <param name="projectId"></param>
    /// <returns></returns>
    Task<List<FunctionTemplateDto>> GetAllFunctionLiteTemplates(ProjectConfigurationId projectId);

    /// <summary>
    /// Returns the function structs defined within the given project configuration.
    /// </summary>
    Task<List<FunctionStructDto>> GetAllFunctionStructs(ProjectConfigurationId projectId);
    #endregion

    #region Composition

    /// <summary>
    /// Looks up compositiontemplates in the project reference
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Task<FunctionCompositionDto> Find(FunctionCompositionId id);

    /// <summary>
    /// Gets all Compositions in a project configuration
    /// </summary>
    /// <returns></returns>
    Task<List<FunctionCompositionDto>> GetAllCompositions(ProjectConfigurationId id);

    /// <summary>
    /// Gets all Compositions in a project configuration
    /// </summary>
    /// <returns></returns>
    Task<List<FunctionCompositionDto>> GetAllCompositions();
    #endregion

    /// <summary>
    /// Gets all FunctionInterface in a project configuration
    /// </summary>
    /// <returns></returns>
    Task<List<FunctionInterfaceDto>> GetAllFunctionInterfaces(ProjectConfigurationId projectId);
}
