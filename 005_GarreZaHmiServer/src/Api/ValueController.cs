/*
 * Empty API controller routed at api/Value that defines no actions.
 */
using Microsoft.AspNetCore.Mvc;

namespace GarreZa.Hmi.Server.Api;

[Route("api/[controller]")]
[ApiController]
public class ValueController : ControllerBase
{
}
