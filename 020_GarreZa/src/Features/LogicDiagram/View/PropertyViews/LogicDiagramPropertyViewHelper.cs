/*
 * Builds, reuses and reads back the property-grid views for the steps of a logic diagram.
 * CreatePropertyContent looks up a view under an id made from the owner, the step type's content
 * type and the step's Guid. A found view of the same step type is updated in place; otherwise the
 * id is removed from the owner's dictionary and a new view is built from a default step, or from
 * the stored step when its type matches. FindExisting prefers a view's current data over the
 * stored step, and in both cases takes the name from the diagram. Each per-type factory constructs
 * its view, calls SetServices and then awaits InitializeAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Bridelor.Project.Helper;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.OrderedGraph.Node;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Property.View.Service;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Features.LogicDiagram.View.PropertyViews;

internal class LogicDiagramPropertyViewHelper
{
    private readonly IGroupInfoService _groupInfoService;
    private readonly IParameterService _parameterService;
    private readonly GroupInfoCollectionId _groupCollectionId;
    private readonly ICrossSequenceController _crossSequenceController;
    private readonly IStepService _stepService;
    private readonly StepCollectionId _stepCollectionId;
    private readonly ParameterCollectionId _parameterCollectionId;
    private readonly IPropertyGridUiController _propertyGridUiController;
    /// <summary>
    /// Owner under which every view id is built and looked up. It is assigned only in the
    /// constructor, so all lookups go to the same owner.
    /// </summary>
    private PropertyOwnerId _owner;

    /// <summary>
    /// All eleven step types map to the same StepStandard content type, so the type id never tells
    /// steps apart; the StepType check on the found view does that. A StepType missing here makes
    /// CreateId throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<StepType, PropertyContentTypeId> _contentTypeIds = new()
    {
        { StepType.Step, WellKnownPropertyViewTypes.StepStandard },
        { StepType.Timer, WellKnownPropertyViewTypes.StepStandard },
        { StepType.Jump, WellKnownPropertyViewTypes.StepStandard },
        { StepType.Repeater, WellKnownPropertyViewTypes.StepStandard },
        { StepType.Decision, WellKnownPropertyViewTypes.StepStandard },
        { StepType.CrossSequenceSender, WellKnownPropertyViewTypes.StepStandard },
        { StepType.CrossSequenceReceiver, WellKnownPropertyViewTypes.StepStandard },
        { StepType.CrossSequenceSenderGetter, WellKnownPropertyViewTypes.StepStandard },
        { StepType.CrossSequenceSenderSetter, WellKnownPropertyViewTypes.StepStandard },
        { StepType.CrossSequenceReceiverGetter, WellKnownPropertyViewTypes.StepStandard },
        { StepType.CrossSequenceReceiverSetter, WellKnownPropertyViewTypes.StepStandard }
    };


    /// <summary>
    /// The collection ids fix which step, parameter and group collections are read and handed to
    /// new views.
    /// </summary>
    public LogicDiagramPropertyViewHelper(
        PropertyOwnerId owner,
        StepCollectionId stepCollectionId,
        ParameterCollectionId parameterCollectionId,
        GroupInfoCollectionId groupCollectionId,
        IPropertyGridUiController propertyGridUiController,
        IStepService stepService,
        IGroupInfoService groupInfoService,
        IParameterService parameterService,
        ICrossSequenceController crossSequenceController)
    {
        _stepService = stepService;
        _groupInfoService = groupInfoService;
        _parameterService = parameterService;
        _groupCollectionId = groupCollectionId;
        _crossSequenceController = crossSequenceController;
        _stepCollectionId = stepCollectionId;
        _parameterCollectionId = parameterCollectionId;
        _owner = owner;
        _propertyGridUiController = propertyGridUiController;
    }

    internal async Task<Dictionary<StepId, StepDto>> FindExisting(IEnumerable<LogicDiagramStepDto> diagramSteps)
    {
        // Steps for which neither a view nor a stored entry exists are skipped. Dictionary.Add
        // throws ArgumentException if two diagram steps resolve to the same Id.
        Dictionary<StepId, StepDto> lookupSteps = new();
        foreach (LogicDiagramStepDto step in diagramSteps)
        {
            // Steps are awaited one after another, so lookups run in input order.
            if (await FindExisting(step) is { HasValue: true } modified)
            {
                lookupSteps.Add(modified.Value.Id, modified.Value);
            }
        }

        return lookupSteps;
    }

    internal async Task<Maybe<StepDto>> FindExisting(LogicDiagramStepDto step)
    {
        // A view's current data wins over storage, so edits held in the grid are returned. Either
        // way the diagram's name replaces the step's name: stored "A" with the shape showing "B"
        // gives Name "B".
        if (FindModifiedPropertyView(step.StepId, step.StepType) is { HasValue: true } modifiedStep)
        {
            return UpdateName(modifiedStep.Value, step.Name);
        }

        // Used only when no matching view exists.
        if (await GetCurrentlyStoredStepCombination(step.StepId) is { HasValue: true } combination)
        {
            return UpdateName(combination.Value, step.Name);
        }

        return Maybe.Nothing<StepDto>();
    }


    private StepDto UpdateName(StepDto step, string newStepName)
    {
        // The record `with` expression returns a copy with only Name changed; the input step is
        // left as it was.
        return step with { Name = newStepName };
    }

    internal Maybe<StepDto> FindModifiedPropertyView(StepId stepId, StepType stepType)
    {
        // This is the same id CreatePropertyContent builds, so it finds views created there.
        var id = CreateIdentifier(_owner, stepId, stepType);
        var content = _propertyGridUiController.Find(_owner, id.Id);
        if (content.HasNoValue)
        {
            return Maybe.Nothing<StepDto>();
        }


        // Because every type maps to StepStandard, a step changed from Timer to Jump keeps the
        // same id. The old Timer view is still found, and this check rejects it.
        if (content.Value is not StepPropertyBaseView baseView || baseView.StepType != stepType)
        {
            return Maybe.Nothing<StepDto>();
        }

        // The cast inside MapDataFromPropViews cannot fail here, because the check above has
        // passed.
        return MapDataFromPropViews(content.Value);
    }

    internal async Task<IPropertyGridContent> CreatePropertyContent(ShapeInfo info, bool isStartShape, string hmiDisplayText, List<Node<ShapeInfo>> currentSteps)
    {
        var stepId = info.StepId;
        var stepType = info.StepType;
        var id = CreateIdentifier(_owner, stepId, stepType);
        // There are three outcomes: update the existing view, replace a view of another type, or
        // create a view when none exists.
        if (_propertyGridUiController.Find(_owner, id.Id) is { HasValue: true } value)
        {
            if (value.Value is StepPropertyBaseView baseView && baseView.StepType == stepType)
            {
                // The same instance is updated with the current name, start flag, display text and
                // step list, then returned.
                baseView.Update(info.Name, isStartShape, hmiDisplayText, currentSteps);
                return value.Value;
            }

            // The view's StepType no longer matches the shape, so its id is removed from the
            // dictionary that GetByOwner returns before a new view is built.
            Dictionary<PropertyContentId, IPropertyGridContent> existing = _propertyGridUiController.GetByOwner(_owner);
            existing.Remove(id.Id);
        }

        // A new view is built only from stored or default data; the start flag and display text
        // given to this method are not passed on.
        return await CreateNewPropertyView(currentSteps, info, id);
    }

    private async Task<IPropertyGridContent> CreateNewPropertyView(List<Node<ShapeInfo>> currentSteps, ShapeInfo info, PropertyIdSet idSet, bool isStartShape = false)
    {
        // The factory default is the fallback for a step that has no stored entry.
        StepDto step = DefaultStepFactory.CreateDefaultStep(info.StepId, info.MappedStepId, info.StepType, info.Name);
        if (await GetCurrentlyStoredStepCombination(info.StepId) is { HasValue: true } combination)
        {
            // A stored step replaces the default only when its specific type matches the shape. A
            // shape whose type changed therefore starts from defaults rather than from the old
            // type's data.
            if (combination.Value.SpecificInfo.StepType == info.StepType)
            {
                step = combination.Value;
            }
        }

        // This bundles the id set, the collection ids, the chosen step and the diagram's current
        // steps for the view's initialization.
        StepPropertyRelevantData data = StepPropertyRelevantData.Create(idSet, _stepCollectionId, _parameterCollectionId, _groupCollectionId, step, currentSteps);
        IPropertyGridContent content = await CreateSpecificPropertyContentView(data);
        return content;
    }

    internal async Task<Maybe<StepDto>> GetCurrentlyStoredStepCombination(StepId stepId)
    {
        // Exists is checked first, so GetEntry is called only for steps that are stored. A missing
        // step yields Nothing.
        if (await _stepService.Exists(_stepCollectionId, stepId))
        {
            var dto = await _stepService.GetEntry(_stepCollectionId, stepId);
            return Maybe.From(dto);
        }

        return Maybe.Nothing<StepDto>();
    }

    private async Task<IPropertyGridContent?> CreateSpecificPropertyContentView(StepPropertyRelevantData data)
    {
        // The switch expression has no discard arm, so a StepType outside these eleven throws
        // SwitchExpressionException.
        IPropertyGridContent? content = data.Step.StepType switch
        {
            StepType.Step => await CreateSimpleStepView(data, _groupInfoService,
                _parameterService,
                _crossSequenceController),
            StepType.Timer => await CreateTimerContentView(data, _groupInfoService,
                _parameterService,
                _crossSequenceController),
            StepType.Jump => await CreateJumpContentView(data, _groupInfoService, _parameterService, _crossSequenceController),
            StepType.Repeater => await CreateRepeaterContentView(data, _groupInfoService, _parameterService, _crossSequenceController),
            StepType.Decision => await CreateDecisionContentView(data, _groupInfoService, _parameterService, _crossSequenceController),
            StepType.CrossSequenceSender => await CreateCrossSequenceSenderView(data, _groupInfoService, _parameterService,
                _crossSequenceController),
            StepType.CrossSequenceSenderSetter => await CreateCrossSequenceSenderSetterView(data, _groupInfoService,
                _parameterService, _crossSequenceController),
            StepType.CrossSequenceSenderGetter => await CreateCrossSequenceSenderGetterView(data, _groupInfoService,
                _parameterService, _crossSequenceController),
            StepType.CrossSequenceReceiver => await CreateCrossSequenceReceiverView(data, _groupInfoService,
                _parameterService, _crossSequenceController),
            StepType.CrossSequenceReceiverSetter => await CreateCrossSequenceReceiverSetterView(data, _groupInfoService,
                _parameterService, _crossSequenceController),
            StepType.CrossSequenceReceiverGetter => await CreateCrossSequenceReceiverGetterView(data, _groupInfoService, _parameterService,
                _crossSequenceController)
        };
        return content;
    }

    private StepDto MapDataFromPropViews(IPropertyGridContent value)
    {
        // The cast throws InvalidCastException for content that is not a StepPropertyBaseView. The
        // only caller checks the type first.
        StepPropertyBaseView view = (StepPropertyBaseView)value;

        return view.GetData();
    }

    private static async Task<IPropertyGridContent> CreateSimpleStepView(StepPropertyRelevantData data, IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController crossSequenceController)
    {
        // Every factory below keeps this order: build the view with its id set and step type, set
        // the services, then await initialization with the bundled data.
        StepPropertyView propView = new StepPropertyView(data.PropertyIdSet, data.Step.StepType);
        propView.SetServices(groupInfoService, parameterService, crossSequenceController);
        await propView.InitializeAsync(data);
        return propView;
    }

    private async Task<IPropertyGridContent> CreateJumpContentView(StepPropertyRelevantData data, IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController crossSequenceController)
    {
        StepJumpPropertyView propView = new StepJumpPropertyView(data.PropertyIdSet, data.Step.StepType);
        propView.SetServices(groupInfoService, parameterService, crossSequenceController);
        await propView.InitializeAsync(data);
        return propView;
    }

    private async Task<IPropertyGridContent> CreateTimerContentView(StepPropertyRelevantData data, IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController crossSequenceController)
    {
        StepTimerPropertyView propView = new StepTimerPropertyView(data.PropertyIdSet, data.Step.StepType);
        propView.SetServices(groupInfoService, parameterService, crossSequenceController);
        await propView.InitializeAsync(data);
        return propView;
    }

    private async Task<IPropertyGridContent> CreateRepeaterContentView(StepPropertyRelevantData data, IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController crossSequenceController)
    {
        StepRepeaterPropertyView propView = new StepRepeaterPropertyView(data.PropertyIdSet, data.Step.StepType);
        propView.SetServices(groupInfoService, parameterService, crossSequenceController);
        await propView.InitializeAsync(data);
        return propView;
    }

    private async Task<IPropertyGridContent> CreateDecisionContentView(StepPropertyRelevantData data, IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController crossSequenceController)
    {
        StepDecisionPropertyView propView = new StepDecisionPropertyView(data.PropertyIdSet, data.Step.StepType);
        propView.SetServices(groupInfoService, parameterService, crossSequenceController);
        await propView.InitializeAsync(data);
        return propView;
    }

    /// <summary>
    /// CrossSequenceSender steps get the same view class as sender setter steps.
    /// </summary>
    private async Task<IPropertyGridContent> CreateCrossSequenceSenderView(StepPropertyRelevantData data, IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController crossSequenceController)
    {
        StepCsSenderSetterPropertyView propView = new StepCsSenderSetterPropertyView(data.PropertyIdSet, data.Step.StepType);
        propView.SetServices(groupInfoService, parameterService, crossSequenceController);
        await propView.InitializeAsync(data);
        return propView;
    }

    private async Task<IPropertyGridContent> CreateCrossSequenceSenderSetterView(StepPropertyRelevantData data, IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController crossSequenceController)
    {
        StepCsSenderSetterPropertyView propView = new StepCsSenderSetterPropertyView(data.PropertyIdSet, data.Step.StepType);
        propView.SetServices(groupInfoService, parameterService, crossSequenceController);
        await propView.InitializeAsync(data);
        return propView;
    }

    private async Task<IPropertyGridContent> CreateCrossSequenceSenderGetterView(StepPropertyRelevantData data, IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController crossSequenceController)
    {
        StepCsSenderGetterPropertyView propView = new StepCsSenderGetterPropertyView(data.PropertyIdSet, data.Step.StepType);
        propView.SetServices(groupInfoService, parameterService, crossSequenceController);
        await propView.InitializeAsync(data);
        return propView;
    }

    /// <summary>
    /// CrossSequenceReceiver steps get the same view class as receiver setter steps.
    /// </summary>
    private async Task<IPropertyGridContent> CreateCrossSequenceReceiverView(StepPropertyRelevantData data, IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController crossSequenceController)
    {
        StepCsReceiverSetterPropertyView propView = new StepCsReceiverSetterPropertyView(data.PropertyIdSet, data.Step.StepType);
        propView.SetServices(groupInfoService, parameterService, crossSequenceController);
        await propView.InitializeAsync(data);
        return propView;
    }

    private async Task<IPropertyGridContent> CreateCrossSequenceReceiverSetterView(StepPropertyRelevantData data, IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController crossSequenceController)
    {
        StepCsReceiverSetterPropertyView propView = new StepCsReceiverSetterPropertyView(data.PropertyIdSet, data.Step.StepType);
        propView.SetServices(groupInfoService, parameterService, crossSequenceController);
        await propView.InitializeAsync(data);
        return propView;
    }

    private async Task<IPropertyGridContent> CreateCrossSequenceReceiverGetterView(StepPropertyRelevantData data, IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController crossSequenceController)
    {
        StepCsReceiverGetterPropertyView propView = new StepCsReceiverGetterPropertyView(data.PropertyIdSet, data.Step.StepType);
        propView.SetServices(groupInfoService, parameterService, crossSequenceController);
        await propView.InitializeAsync(data);
        return propView;
    }

    private PropertyIdSet CreateIdentifier(PropertyOwnerId owner, StepId stepId, StepType stepType)
    {
        // The id combines the owner, the content type from the table and a content id taken from
        // the step's Guid. Two steps in one owner therefore differ only by Guid.
        return PropertyIdSet.Create(owner, CreateId(stepType), new PropertyContentId(stepId.Guid));
    }

    private PropertyContentTypeId CreateId(StepType stepType)
    {
        return _contentTypeIds[stepType];
    }
}
