/*
 * Gathers function templates, lite templates, structs, compositions, interfaces and library
 * instances from the libraries that projects reference, and looks single items up by id. All data
 * comes from _projectReferenceService.GetProjectLibraries, called either for one project id or for
 * each key of _solutionService.LoadedProjects, with each library's collection appended into a
 * fresh list. Id lookups build the full flattened list and then search it linearly, so every
 * lookup fetches the libraries again. No state is kept beyond the two injected services.
 */
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Project.Service;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GarreZa.Driver.Services
{
	internal class FunctionReferenceProjectService : IFunctionReferenceProjectService, ISharedService
	{
		private readonly ISolutionService _solutionService;
		private readonly IProjectReferenceService _projectReferenceService;

		public FunctionReferenceProjectService(ISolutionService solutionService, IProjectReferenceService projectReferenceService)
		{
			_solutionService = solutionService;
			_projectReferenceService = projectReferenceService;
		}
		
		public async Task<List<FunctionTemplateDto>> GetAllTemplates(ProjectConfigurationId projectId)
		{
			// A project that is not loaded yields an empty list without asking the reference
			// service for its libraries.
			if (_solutionService.FindLoadedProject(projectId).HasNoValue)
			{
				return new List<FunctionTemplateDto>();
			}

			var list = new List<FunctionTemplateDto>();
			var libraries = await _projectReferenceService.GetProjectLibraries(projectId);
			foreach (var library in libraries)
			{
				list.AddRange(library.Templates);
			}
			return list;
		}
		
		/// <summary>
		/// Same flow as the per-project GetAllTemplates, but it reads each library's TemplatesLite
		/// collection instead of Templates.
		/// </summary>
		public async Task<List<FunctionTemplateDto> >GetAllFunctionLiteTemplates(ProjectConfigurationId projectId)
		{
			if (_solutionService.FindLoadedProject(projectId).HasNoValue)
			{
				return new List<FunctionTemplateDto>();
			}

			var list = new List<FunctionTemplateDto>();
			var libraries = await _projectReferenceService.GetProjectLibraries(projectId);
			foreach (var library in libraries)
			{
				list.AddRange(library.TemplatesLite);
			}
			return list;
		}
		
		/// <summary>
		/// Same loaded-project guard as the template queries; the result concatenates each
		/// library's Structs in the order the libraries are returned.
		/// </summary>
		public async Task<List<FunctionStructDto>>GetAllFunctionStructs (ProjectConfigurationId projectId)
		{
			if (_solutionService.FindLoadedProject(projectId).HasNoValue)
			{
				return new List<FunctionStructDto>();
			}

			var list = new List<FunctionStructDto>();
			var libraries = await _projectReferenceService.GetProjectLibraries(projectId);
			foreach (var library in libraries)
			{
				list.AddRange(library.Structs);
			}
			return list;
		}

		/// <summary>
		/// Covers every loaded project with no per-project guard and no deduplication, so a library
		/// returned for two loaded projects adds its templates twice.
		/// </summary>
		public async Task<List<FunctionTemplateDto>> GetAllTemplates()
		{
			var list = new List<FunctionTemplateDto>();
			foreach (var loadedProject in _solutionService.LoadedProjects)
			{
				var libraries = await _projectReferenceService.GetProjectLibraries(loadedProject.Key);
				foreach (var library in libraries)
				{
					list.AddRange(library.Templates);
				}
			}
			return list;
		}
		
		/// <summary>
		/// Find and Get for interfaces behave identically: List.Find returns the first interface
		/// whose Id equals id, or null when none matches.
		/// </summary>
		public async Task<FunctionInterfaceDto> Find(FunctionInterfaceId id)
		{
			var list = await GetAllFunctionInterfaces();
			return list.Find(intf => intf.Id.Equals(id));
		}
		
		public async Task<FunctionInterfaceDto> Get(FunctionInterfaceId id)
		{
			var list = await GetAllFunctionInterfaces();
			return list.Find(intf => intf.Id.Equals(id));
		}

		/// <summary>
		/// Searches templates across all loaded projects; on duplicate ids the first in
		/// project-then-library order wins, and a miss returns null.
		/// </summary>
		public async Task<FunctionTemplateDto> Find(FunctionTemplateId id)
		{
			var list = await GetAllTemplates();
			return list.Find(template => template.Id.Equals(id));
		}

		/// <summary>
		/// Returns as soon as a library's Id matches, so later projects are not fetched. Unlike the
		/// other Get overloads, a miss throws ArgumentException instead of returning null.
		/// </summary>
		public async Task<FunctionLibraryInstanceDto> Get(FunctionLibraryInstanceId id)
		{
			foreach (var loadedProject in _solutionService.LoadedProjects)
			{
				var libraries = await _projectReferenceService.GetProjectLibraries(loadedProject.Key);
				foreach (var library in libraries)
				{
					if (library.Id.Equals(id))
					{
						return library;
					}
				}
			}

			throw new System.ArgumentException($"Function with id = '{id}' does not exist.");
		}

		/// <summary>
		/// Same lookup as Find(FunctionTemplateId), including returning null on a miss.
		/// </summary>
		public async Task<FunctionTemplateDto> Get(FunctionTemplateId id)
		{
			var list = await GetAllTemplates();
			return list.Find(template => template.Id.Equals(id));
		}

		/// <summary>
		/// Passes the call straight through, without the loaded-project check used by the template
		/// and struct queries.
		/// </summary>
		public async Task<List<FunctionLibraryInstanceDto>> GetAllLibraries(ProjectConfigurationId projectId)
		{
			return await _projectReferenceService.GetProjectLibraries(projectId);
		}

		public async Task<FunctionCompositionDto> Find(FunctionCompositionId id)
		{
			var list = await GetAllCompositions();
			return list.Find(template => template.Id.Equals(id));
		}

		/// <summary>
		/// Each loaded project is queried through the per-project overload, so the results for one
		/// project stay contiguous in the list.
		/// </summary>
		public async Task<List<FunctionCompositionDto>> GetAllCompositions()
		{
			var list = new List<FunctionCompositionDto>();
			foreach (var loadedProject in _solutionService.LoadedProjects)
			{
				var compositions = await GetAllCompositions(loadedProject.Key);
				list.AddRange(compositions);
			}
			return list;
		}
		
		/// <summary>
		/// Has no loaded-project check; whatever GetProjectLibraries returns for projectId is used
		/// as-is.
		/// </summary>
		public async Task<List<FunctionCompositionDto>> GetAllCompositions(ProjectConfigurationId projectId)
		{
			var list = new List<FunctionCompositionDto>();
			
			var libraries = await _projectReferenceService.GetProjectLibraries(projectId);
			foreach (var library in libraries)
			{
				list.AddRange(library.Compositions);
			}
			return list;
		}

		/// <summary>
		/// Built from the per-project overload for each loaded project; Find and Get for interfaces
		/// search this list.
		/// </summary>
		public async Task<List<FunctionInterfaceDto>> GetAllFunctionInterfaces()
		{
			var list = new List<FunctionInterfaceDto>();
			foreach (var loadedProject in _solutionService.LoadedProjects)
			{
				var refs = await GetAllFunctionInterfaces(loadedProject.Key);
				list.AddRange(refs);
			}
			return list;
		}
		
		public async Task<List<FunctionInterfaceDto>> GetAllFunctionInterfaces(ProjectConfigurationId projectId)
		{
			var list = new List<FunctionInterfaceDto>();
			
			var libraries = await _projectReferenceService.GetProjectLibraries(projectId);
			foreach (var library in libraries)
			{
				var refs = library.Interfaces;
				list.AddRange(refs);
			}

			return list;
		}
	}
}
