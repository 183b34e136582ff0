/*
 * Converts logic diagrams between LogicDiagramDto and LogicDiagramEntity for a project file
 * repository declaring the seoldiag extension and the logic diagram storage subtype. Each Map
 * overload lazily creates a SynchronizeAsyncController, enters its lock, delegates to
 * LogicDiagramDtoMapping and exits the lock in finally.
 */
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace Bridelor.Project.Storage.Repository.FileRepositories;

[Synchronize]
internal class LogicDiagramRepository : BridelorProjectFileRepository<LogicDiagramEntity, LogicDiagramDto>
{
#pragma warning disable IDE1006 // Naming Styles
    private SynchronizeAsyncController _controller;
#pragma warning restore IDE1006 // Naming Styles
    private readonly ILog _log = Log.Create<LogicDiagramRepository>();

    public override string FileExtension { get; } = "seoldiag";
    public override ItemStorageSubTypeId SupportedItemStorageSubType { get; } = WellKnownProjectItemStorageSubTypes.LogicDiagram;

    internal LogicDiagramRepository()
    {
        _log.Info($"Initialized Repo LogicDiagramRepository");
    }


    protected override LogicDiagramEntity Map(LogicDiagramDto dto)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // If the mapper throws, the exception still passes through finally, so ExitLock runs
            // before the exception reaches the caller.
            return LogicDiagramDtoMapping.Map(dto);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    protected override LogicDiagramDto Map(LogicDiagramEntity entity)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            return LogicDiagramDtoMapping.Map(entity);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private void InitializeFirst()
    {
        // The ??= assigns only while the field is null, so one controller, built with this
        // repository, serves both Map overloads.
        _controller ??= new SynchronizeAsyncController(this);
    }
}
