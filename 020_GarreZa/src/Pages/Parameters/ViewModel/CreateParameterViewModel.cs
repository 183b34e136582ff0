using Calsavex.Wpf.ViewModel;
using GarreZa.Project.Service;
using System.Threading.Tasks;

namespace GarreZa.Pages.Parameters.ViewModel
{
    using Calsavex.Aspects.Metalama.Notification;
    using Pages.Parameters.Model;
    using Bridelor.Project.Model.Ids;
    using Bridelor.Core;
    using Bridelor.Core.PlcOpen;

    /// <summary>
    /// CreateParameterViewModel class.
    /// </summary>
    internal class CreateParameterViewModel : ViewModelBase
    {
        private readonly ICurrentProjectServiceOld _projectService;

        /// <summary>
        /// Gets or sets some Parameter.
        /// </summary>
        [Notify]
        public ParameterInfo Parameter { get => _parameter; set { if (value != _parameter) { _parameter = value; OnPropertyChanged(nameof(Parameter)); } } }
        private ParameterInfo _parameter = new ParameterInfo();

        public CreateParameterViewModel(ICurrentProjectServiceOld projectService)
        {
            _projectService = projectService;
        }

        // <inheritdoc />
        public override void Dispose()
        {
        }

        public override void Initialize()
        {
        }

        public override Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fills defaults for a new parameter from the sequence's next parameter number. For
        /// example, number 7 gives Name "Parameter7", HmiText "Parameter 7", type BYTE, section
        /// "Common" and a new random Id.
        /// </summary>
        public void Initialize(SequenceId sequenceId)
        {
            int number = _projectService.GetSequence(sequenceId).GetNextParameterNumber();
            Parameter.Id = new ParameterId(System.Guid.NewGuid());
            Parameter.Number = number;
            Parameter.Name = "Parameter" + number;
            Parameter.HmiText = "Parameter " + number;
            Parameter.TwinCatDataType = ParameterTwinCatType.BYTE;
            Parameter.Section = "Common";
        }

        /// <summary>
        /// Builds VariableName from the data type's declaration prefix plus the PLC-Open compliant
        /// form of Name. The value does not follow later changes, so call this again after Name or
        /// TwinCatDataType changes.
        /// </summary>
        public void UpdateParameterVariableName()
        {
            var itemchoice = BridelorPlcCodeGeneratorHelper.GetBasicItemDataType(Parameter.TwinCatDataType);
            Parameter.VariableName = BridelorDriverHelper.GetDeclarationPrefix(itemchoice) + Parameter.Name.ToPlcOpenCompliantString();
        }
    }
}
