/*
 * API controller routed at api/TestSetups that holds a process-data database test setup service
 * and defines no actions.
 */
using Microsoft.AspNetCore.Mvc;
using GarreZa.Hmi.Server.TestSetup.Services;

namespace GarreZa.Hmi.Server.Api;

[Route("api/[controller]")]
[ApiController]
public class TestSetupsController : ControllerBase
{
    #region Private Members

    private readonly IProcessDataDbTestSetupService _processDataDbTestSetupService;

    #endregion
}
