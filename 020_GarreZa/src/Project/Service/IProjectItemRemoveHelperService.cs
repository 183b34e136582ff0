using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using System.Threading.Tasks;

namespace GarreZa.Project.Service
{
    /// <summary>
    /// Hilfsservice für das Löschen von Projekt Elemente.
    /// </summary>
    internal interface IProjectItemRemoveHelperService : ISharedService
    {
        /// <summary>
        /// Löscht ein Projektelement mit allen Abhängigkeiten
        /// </summary>
        Task<bool> DeleteProjectItemWithDependencies(ProjectConfigurationNodeDto projectConfigurationNodeDto);
    }
}
