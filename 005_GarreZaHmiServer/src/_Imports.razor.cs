/*
 * Brings common component, forms, routing, authorization and JS interop namespaces into scope,
 * with an empty component class declared alongside.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using GarreZa.Hmi.Server;
using GarreZa.Hmi.Server.Shared;

namespace GarreZa.Hmi.Server
{
    public class _Imports : ComponentBase
    {
    }
}
