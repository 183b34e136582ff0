/*
 * Shared service that builds a loaded project with a given HMI theme and returns build information
 * asynchronously.
 */
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;

namespace GarreZa.Project.Model.Services;

internal interface IHmiBuildService : ISharedService
{
    Task<GarreZa.Features.BuildProject.ProjectBuildInfo> Build(GarreZa.Project.Service.LoadedProjectInfo projectInfo, HmiTheme theme);
}
