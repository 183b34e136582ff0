/*
 * Declares a shared service that loads a solution configuration file into a LoadedSolutionInfo,
 * saves a configuration and closes it, exposing load state, root path and config file path, the
 * paths as Maybe.
 */
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;

namespace GarreZa.Project.Service
{
    /// <summary>
    /// Service das die Solution Konfigurationsdatei verwaltet.
    /// </summary>
    internal interface ISolutionConfigurationService : ISharedService
    {
        bool IsSolutionCurrentlyLoaded { get; }
        Maybe<string> RootPath { get; }
        Maybe<string> ConfigFilePath { get; }

        Task<LoadedSolutionInfo> Load(string filePath);

        Task Save(SolutionConfigurationDto configuration);

        void Close();
    }
}
