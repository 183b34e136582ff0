/*
 * Keeps five services handed in through the constructor, one per readonly field, so the same
 * references stay fixed for the whole life of the controller.
 */
using Bridelor.Project.Model.Service;
using System.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Bridelor.Project.Model;
using Calsavex.AppFactory;

namespace GarreZa.Driver.Instance.View
{
    internal class FunctionInstanceUIController : IFunctionInstanceUIController
    {
        /// <summary>
        /// Readonly fields can be assigned only in the constructor below, so no service can be
        /// swapped out after construction.
        /// </summary>
        private readonly IParameterService _parameterService;
        private readonly ICmzService _cmzService;
        private readonly IZoneService _zoneService;
        private readonly IFunctionInstanceService _functionInstanceService;
        private readonly IDriverConnectionPointMappingService _functionConnectionPointMappingService;

        /// <summary>
        /// Copies each argument into its matching field with no null checks, so any null argument
        /// is stored as null.
        /// </summary>
        public FunctionInstanceUIController(IParameterService parameterService, 
            ICmzService cmzService, 
            IZoneService zoneService, 
            IFunctionInstanceService functionInstanceService,
            IDriverConnectionPointMappingService functionConnectionPointMappingService)
        {
            _parameterService = parameterService;
            _cmzService = cmzService;
            _zoneService = zoneService;
            _functionInstanceService = functionInstanceService;
            _functionConnectionPointMappingService = functionConnectionPointMappingService;
        }
    }
}
