/*
 * Maps the parameter-type process value connections of one collection to the code generation
 * variables of their target parameters. Each connection's target Guid is looked up among the
 * parameter variables collected from the generation result for the target system. Calls to
 * GetVariables run one at a time through a SynchronizeAsyncController that is created on the first
 * call and reused afterwards.
 */
using Bridelor.CodeGeneration.CodeGeneration.GenerationResult;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Calsavex.AppFactory;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Generation;

[Synchronize]
internal class HmiProcessValueProvider
    : IHmiProcessValueProvider, ISharedService
{
    private readonly IProcessValueConnectionService _processValueConnectionService;
    private SynchronizeAsyncController _controller;

    private ILog _log = Log.Create<SynchronizeAttribute>();

    public HmiProcessValueProvider(
        IProcessValueConnectionService processValueConnectionService)
    {
        _processValueConnectionService = processValueConnectionService;
    }

    /// <summary>
    /// Creates the controller if needed, enters its async lock, computes the map, and releases the
    /// lock in finally, so a throwing lookup still frees it for the next caller.
    /// </summary>
    public async Task<Dictionary<ProcessValueConnectionId, Maybe<CodeGenerationVariable>>> GetVariables(
        ProcessValueConnectionCollectionId collectionId,
        CodeGenerationObjectsGlobal result,
        TargetSystemInfoDto targetSystemInfo)
    {
        InitializeFirst();

        // InitializeFirst has just set _controller when it was null, so this check passes on every
        // call made here.
        if (_controller != null)
        {
            await _controller.EnterLockAsync();
        }

        try
        {
            return await GetVariables_Source(
                collectionId,
                result,
                targetSystemInfo);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task<Dictionary<ProcessValueConnectionId, Maybe<CodeGenerationVariable>>> GetVariables_Source(
        ProcessValueConnectionCollectionId collectionId,
        CodeGenerationObjectsGlobal result,
        TargetSystemInfoDto targetSystemInfo)
    {
        Dictionary<ProcessValueConnectionId, Maybe<CodeGenerationVariable>> foundVariables = new();

        var processValueCollection = await _processValueConnectionService.Get(collectionId);
        var parameterVariables = HmiProcessValueHelper.GetAllParameterProcessValues(
            result,
            targetSystemInfo);

        // Every Parameter connection receives exactly one entry. For example, if two Parameter
        // connections exist and only the first one's target has a variable, the result holds the
        // variable for the first connection and Nothing for the second.
        foreach (var connection in processValueCollection.Connections)
        {
            // Only Parameter connections get an entry; connections of any other type are left out
            // of the result.
            if (!connection.ConnectionType.Equals(ProcessValueConnectionType.Parameter))
            {
                continue;
            }

            // The connection's target Guid is rewrapped as a ParameterId so that it can match the
            // keys of parameterVariables.
            var targetParameterId = new ParameterId(connection.TargetId.Guid);
            if (parameterVariables.ContainsKey(targetParameterId))
            {
                var variable = parameterVariables[targetParameterId];
                // Dictionary.Add throws ArgumentException if the collection yields the same
                // connection id twice.
                foundVariables.Add(
                    connection.Id,
                    variable);
            }
            else
            {
                foundVariables.Add(
                    connection.Id,
                    Maybe.Nothing<CodeGenerationVariable>());
            }
        }

        return foundVariables;
    }

    /// <summary>
    /// Creates the controller only while it is null. Every later call reuses the same instance,
    /// which is tied to this provider.
    /// </summary>
    private void InitializeFirst()
    {
        // Initialize the controller once
        if (_controller is null)
        {
            _controller = new SynchronizeAsyncController(this);
        }
    }
}
