/*
 * Renders a parameter-group picker and, once a group is chosen, a parameter pane and/or a
 * manual-controls pane for a sequence, hardware zone or plant, picked by ParameterSource. Groups,
 * parameters and zones come from the project service. An empty _currentGroup means "show the group
 * list", and any other value means "show the panes". Process-value traffic passes through this
 * component to its child panes: Update and GetValueInfos go down to the children held in
 * SubComponents, and their ComponentChangeEvent is re-raised from here. SubComponents is rebuilt
 * and re-subscribed on each parameter set and on the first render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Plugin.Model.WellKnown;
using GarreZa.Hmi.Server.VelreNia.ContentInfos.Dtos;
using GarreZa.Hmi.Server.VelreNia.Helpers;
using GarreZa.Hmi.Server.VelreNia.ManualControls.Components;
using GarreZa.Hmi.Server.VelreNia.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Parameter.Model.Dto;
using GarreZa.Hmi.Server.VelreNia.Plant.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Plant.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Sequence.Parameters;
using GarreZa.Hmi.Server.VelreNia.Sequence.Service;
using GarreZa.Hmi.Server.VelreNia.Shared.Component;
using GarreZa.Hmi.Server.VelreNia.Shared.Exceptions;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownConstants;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;
using GarreZa.Hmi.Server.Shared.Resources;

namespace GarreZa.Hmi.Server.VelreNia.Sequence.Components
{
    public class SequenceControlGroupsComponent : ComponentBase, IBaseProcessValueComponent, ISequenceParameterChangeNotifier
    {
        /// <summary>
        /// Added as a valueless attribute to every element emitted below, and repeated literally
        /// inside the arrow markup in BuildGroupList, so the two copies must stay identical.
        /// </summary>
        private const string ScopeAttribute = "b-huhscmroq7";

        /// <summary>
        /// Which panes are shown. These start from ShowManualControls/ShowParameters but are
        /// overridden in single view mode by HandleVisibleContentInfosView, so rendering reads
        /// these flags rather than the parameters.
        /// </summary>
        private bool _manualControlViewIsVisible = false;
        private bool _parameterViewIsVisible = false;
        [Inject] private IProjectService _projectService { get; set; }
        [Inject] private IStringLocalizer<HmiResource> _localizer { get; set; }

        [Parameter]
        public SequenceId SequenceId { get; set; }
        [Parameter]
        public PlantId PlantId { get; set; }
        [Parameter]
        public HardwareZoneId HardwareZoneId { get; set; }
        [Parameter]
        public string Id { get; set; }
        [Parameter]
        public List<string> Groups { get; set; }
        [Parameter]
        public string Headline { get; set; }
        [Parameter]
        public bool ShowManualControls { get; set; }
        [Parameter]
        public bool ShowParameters { get; set; }
        [Parameter]
        public bool SingleViewMode { get; set; }
        /// <summary>
        /// Only read in SingleViewMode; its Guid is compared against the two known content-info ids
        /// to choose which single pane is shown.
        /// </summary>
        [Parameter]
        public ContentInfoId? LastActiveContentInfoId { get; set; }
        [Parameter]
        public EventCallback<bool> BackToOverview { get; set; }
        /// <summary>
        /// Selects which id (SequenceId, HardwareZoneId or PlantId) is used to load groups and
        /// parameters, and which headline the parameter pane shows.
        /// </summary>
        [Parameter]
        public WellKnownParameterSource ParameterSource { get; set; }
        [Parameter]
        public EventCallback<SequenceParameterChangedEventArgs> OnParameterChanged { get; set; }
        /// <summary>
        /// Parameters of the selected group, replaced by LoadCurrentParams on each group change and
        /// passed to the parameter pane.
        /// </summary>
        private List<ParameterDto> _currentParams = new List<ParameterDto>();
        /// <summary>
        /// Zones of the selected group; only reloaded when the source is Sequence, so for other
        /// sources it keeps its earlier value (empty unless set before).
        /// </summary>
        private List<ZoneDto> _currentZones = new List<ZoneDto>();
        /// <summary>
        /// Empty string is the sentinel for "no group selected"; rendering, AddSubComponents and
        /// the back-to-overview button all test for it.
        /// </summary>
        private string _currentGroup = "";
        /// <summary>
        /// Set by the render-tree reference captures in BuildParameterView and
        /// BuildManualControlView; null until that pane has been rendered at least once.
        /// </summary>
        private SequenceParameterComponent SequenceParameterComp;
        private ManualControlsComponent ManualControlsComp;
        protected override async Task OnInitializedAsync()
        {
            // Seeds the pane flags from the parameters before any render; OnParametersSetAsync may
            // then replace them in single view mode.
            _manualControlViewIsVisible = ShowManualControls;
            _parameterViewIsVisible = ShowParameters;
            InitGroups();
        }

        /// <summary>
        /// Stays false until the first OnAfterRenderAsync finishes, so Update ignores values pushed
        /// before the DOM exists.
        /// </summary>
        public bool IsRendered => _isReady;
        private bool _isReady = false;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // On the first render the child references may now be captured, so the list is
                // rebuilt and handlers attached again.
                AddSubComponents();
                SubscribeToAllSubPages();
            }
            await base.OnAfterRenderAsync(firstRender);
            // Set after every render, but it only ever changes once, from false to true.
            _isReady = true;
        }

        protected override Task OnParametersSetAsync()
        {
            // Runs on each parameter update, so a new LastActiveContentInfoId from the parent
            // switches the visible pane before the next render.
            HandleVisibleContentInfosView();
            AddSubComponents();
            SubscribeToAllSubPages();
            return base.OnParametersSetAsync();
        }

        private void HandleVisibleContentInfosView()
        {
           // In single view mode only one pane is shown. If no content info is active, or its id
           // matches neither known id, the current flags are left unchanged.
           if(SingleViewMode)
            {
                if(!LastActiveContentInfoId.HasValue)
                {
                    return;
                }

                if(LastActiveContentInfoId.Value.Guid.Equals(WellKnownElementIds.SequenceContentComponent_ManualControlContentInfoId))
                {
                    _manualControlViewIsVisible = true;
                    _parameterViewIsVisible = false;
                } else if(LastActiveContentInfoId.Value.Guid.Equals(WellKnownElementIds.SequenceContentComponent_ParameterContentInfoId))
                {
                    _manualControlViewIsVisible = false;
                    _parameterViewIsVisible = true;
                }

            } else
            {
                // Outside single view mode the panes simply follow the Show parameters again,
                // undoing any earlier single-view choice.
                _manualControlViewIsVisible = ShowManualControls;
                _parameterViewIsVisible = ShowParameters;
            }
        }

        /// <summary>
        /// Both branches give the same result: col-sm-12 (full width) in single view mode, else
        /// col-sm-6. For example, SingleViewMode false with both panes visible gives two half-width
        /// columns.
        /// </summary>
        private string GetResponsiveClass()
        {
            if(_manualControlViewIsVisible && _parameterViewIsVisible)
            {
                if(SingleViewMode)
                {
                    return "col-sm-12";
                }
                return "col-sm-6";
            }
            if(SingleViewMode)
            {
                return "col-sm-12";
            }

            return "col-sm-6";
        }

        /// <summary>
        /// The separator class only applies when the parameter pane sits to the left in
        /// side-by-side mode; otherwise the manual pane gets p-0 instead.
        /// </summary>
        private string GetLeftVerticalSeparator()
        {
            if(!_parameterViewIsVisible || SingleViewMode)
            {
                return "p-0";
            }
            return "left-vertical-separator";
        }

        /// <summary>
        /// Replaces Groups with the list for the chosen source. If ParameterSource matches none of
        /// the three values, Groups keeps whatever the parent passed in, and BuildGroupList
        /// iterates it as is.
        /// </summary>
        public void InitGroups()
        {
            if (ParameterSource == WellKnownParameterSource.Sequence)
            {
                Groups = _projectService.GetAllGroupsForSequence(SequenceId);
            }
            if (ParameterSource == WellKnownParameterSource.HardwareZone)
            {
                Groups = _projectService.GetAllGroupsForHardwareZone(HardwareZoneId);
            }
            if (ParameterSource == WellKnownParameterSource.Plant)
            {
                Groups = _projectService.GetAllGroupsForPlant(PlantId);
            }
        }

        /// <summary>
        /// Called from a group row click. Because the callback is created with this component as
        /// receiver, Blazor re-renders after it completes; StateHasChanged here requests a render
        /// before the notification is sent.
        /// </summary>
        async Task ChangeCurrentGroup(string group)
        {
            _currentGroup = group;
            LoadCurrentParams();
            if (ParameterSource == WellKnownParameterSource.Sequence)
            {
                // Zones are looked up by the sequence Guid, so manual-control zones are only
                // refreshed for the Sequence source.
                _currentZones = _projectService.GetZonesForGroup(SequenceId.Guid, _currentGroup);
            }
            StateHasChanged();
            // Reports the current ShowParameters value under the name "ShowParameters" through the
            // ISequenceParameterChangeNotifier extension.
            UpdateParameterChange();
        }

        /// <summary>
        /// Calls the GetParametersForGroup overload matching the source's id type. An unmatched
        /// source leaves the previous parameters in place.
        /// </summary>
        void LoadCurrentParams()
        {
            if (ParameterSource == WellKnownParameterSource.Sequence)
            {
                _currentParams = _projectService.GetParametersForGroup(SequenceId, _currentGroup);
            }
            if (ParameterSource == WellKnownParameterSource.HardwareZone)
            {
                _currentParams = _projectService.GetParametersForGroup(HardwareZoneId, _currentGroup);
            }
            if (ParameterSource == WellKnownParameterSource.Plant)
            {
                _currentParams = _projectService.GetParametersForGroup(PlantId, _currentGroup);
            }
        }

        /// <summary>
        /// Clearing the group returns the view to the group list. The re-render comes from the
        /// EventCallback created in AddBackButton.
        /// </summary>
        async Task BackToGroups()
        {
            _currentGroup = "";
        }

        private async Task BackToOverviewClicked()
        {
            // Passes true to the parent; this button is only rendered when the parent bound a
            // delegate.
            await BackToOverview.InvokeAsync(true);
        }

        private void UpdateParameterChange()
        {
            // The property name is passed as a plain string, so it must match what listeners of
            // this notifier compare against.
            this.NotifyParameterChanged("ShowParameters", ShowParameters);
        }

        //Handle Sub-Components
        private List<IBaseProcessValueComponent> SubComponents = new List<IBaseProcessValueComponent>();

        //Add All SubComponents here
        private void AddSubComponents()
        {
            // Detaching from the old list first keeps handlers from piling up, since this runs on
            // every parameter set.
            if (SubComponents != null)
            {
                UnsubscribeToAllComponents();
            }
            SubComponents = new List<IBaseProcessValueComponent>();

            // With no group selected neither pane is rendered, so the list stays empty. A child is
            // added only if its Show parameter is true and its reference has already been
            // captured. References captured by a render after this call are picked up the next
            // time this method runs.
            if (!_currentGroup.Equals(""))
            {

                if (ShowParameters)
                {
                    if (SequenceParameterComp != null)
                    {
                        SubComponents.Add(SequenceParameterComp);
                    }
                }
                if (ShowManualControls)
                {
                    if (ManualControlsComp != null)
                    {
                        SubComponents.Add(ManualControlsComp);
                    }
                }

            }
        }
        private void SubscribeToAllSubPages()
        {
            // Every child's change event is relayed through SubpageComponentEventTriggered, so
            // listeners of this component see the child's events.
            foreach (var sub in SubComponents)
            {
                sub.ComponentChangeEvent += SubpageComponentEventTriggered;
            }
        }

        public event EventHandler<ComponentEventArgs>? ComponentChangeEvent;

        /// <summary>
        /// Collects value infos only from children that report IsRendered, so a pane that is hidden
        /// or not yet rendered adds nothing.
        /// </summary>
        public List<IProcessValueInfo> GetValueInfos()
        {
            var values = new List<IProcessValueInfo>();
            foreach (var sub in SubComponents)
            {
                if (sub.IsRendered)
                {
                    values.AddRange(sub.GetValueInfos());
                }
            }
            return values;
        }

        /// <summary>
        /// Ignored until this component has rendered. After that, each rendered child gets the same
        /// dictionary.
        /// </summary>
        public void Update(IDictionary<ProcessValueId, IProcessValue> updatedValues)
        {
            if (!IsRendered)
            {
                return;
            }
            foreach (var sub in SubComponents)
            {
                if (sub.IsRendered)
                {
                    sub.Update(updatedValues);
                }
            }
        }

        private void UnsubscribeToAllComponents()
        {
            foreach (var sub in SubComponents)
            {
                sub.ComponentChangeEvent -= SubpageComponentEventTriggered;
            }
        }

        /// <summary>
        /// Re-raises with the child's original sender rather than this component, so subscribers
        /// can tell which pane changed.
        /// </summary>
        private void SubpageComponentEventTriggered(object? sender, ComponentEventArgs e)
        {
            ComponentChangeEvent?.Invoke(sender, e);
        }

        /// <summary>
        /// Falls back to the sequence headline for any source other than the three listed.
        /// </summary>
        private string GetParameterComponentHeadline()
        {
            if(ParameterSource == WellKnownParameterSource.Sequence)
            {
                return HmiResource.SequenceParameters;
            }
            if(ParameterSource == WellKnownParameterSource.Plant)
            {
                return HmiResource.PlantParameters;
            }
            if(ParameterSource == WellKnownParameterSource.HardwareZone)
            {
                return HmiResource.HardwareZoneParameters;
            }
            return HmiResource.SequenceParameters;
        }

        /// <summary>
        /// Sequence numbers are fixed per code location so Blazor can diff renders. Each
        /// AddBackButton call uses its start number through start+11: the call below takes 8..19,
        /// which ends before BuildGroupList starts at 20.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", "row m-0 left-vertical-separator d-flex flex-column flex-grow-1");
            builder.AddAttribute(3, ScopeAttribute);

            // The back-to-overview button appears only in group-list mode and only when the parent
            // supplied a BackToOverview handler.
            if (BackToOverview.HasDelegate && _currentGroup.Equals(""))
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "row p-0 element-container-margin");
                builder.AddAttribute(6, "style", HtmlStyleHelper.GetGroupsLabelContainerStyle());
                builder.AddAttribute(7, ScopeAttribute);
                AddBackButton(builder, 8, 8, WellKnownStyleConstants.SmallElementHeight, BackToOverviewClicked);
                builder.CloseElement();
            }

            if (_currentGroup.Equals(""))
            {
                BuildGroupList(builder);
            }
            else
            {
                // Two nested flex rows hold the panes. The parameter pane is emitted before the
                // manual-controls pane, so it sits on the left when both are visible.
                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "row m-0 p-0 d-flex flex-column flex-grow-1");
                builder.AddAttribute(48, ScopeAttribute);
                builder.OpenElement(49, "div");
                builder.AddAttribute(50, "class", "row p-0 element-container-margin d-flex flex-grow-1");
                builder.AddAttribute(51, ScopeAttribute);
                if (_parameterViewIsVisible)
                {
                    BuildParameterView(builder);
                }
                if (_manualControlViewIsVisible)
                {
                    BuildManualControlView(builder);
                }
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private void BuildGroupList(RenderTreeBuilder builder)
        {
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "p-0 element-container-margin");
            builder.AddAttribute(22, "style", HtmlStyleHelper.GetGroupsLabelContainerStyle());
            builder.AddAttribute(23, ScopeAttribute);
            builder.OpenComponent<LabelComponent>(24);
            builder.AddAttribute(25, "Id", WellKnownElementIds.SequenceParameterGroupsComponent_GroupsLabelId);
            builder.AddAttribute(26, "Text", HmiResource.Groups);
            builder.AddAttribute(27, "ClassString", "heavy-font-weight line-break large-label-text p-0");
            builder.CloseComponent();
            builder.CloseElement();

            // Each group row gets an id built from the group name plus a fixed suffix. The click
            // lambda captures the loop's group variable, which is a fresh variable in each foreach
            // iteration, so each row selects its own group.
            foreach (var group in Groups)
            {
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "id", group + "_ParameterGroupClickableDivId");
                builder.AddAttribute(30, "class", "row p-0 element-container-margin");
                builder.AddAttribute(31, "style", HtmlStyleHelper.GetGroupsContainerStyle());
                builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeCurrentGroup(group)));
                builder.AddAttribute(33, ScopeAttribute);
                builder.OpenElement(34, "div");
                builder.AddAttribute(35, "class", "selection-overview-container");
                builder.AddAttribute(36, ScopeAttribute);
                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "class", "vertical-center");
                builder.AddAttribute(39, ScopeAttribute);
                builder.OpenElement(40, "span");
                builder.AddAttribute(41, "class", "heavy-font-weight button-label");
                builder.AddAttribute(42, ScopeAttribute);
                builder.AddContent(43, group);
                builder.CloseElement();
                builder.CloseElement();
                // Static arrow markup; it repeats the scope attribute value by hand because it is
                // raw markup rather than built through AddAttribute.
                builder.AddMarkupContent(45, "<div class=\"vertical-center\" b-huhscmroq7><span class=\"arrowRightIcon iconDark iconSizeExtraSmall\" aria-hidden=\"true\" b-huhscmroq7></span></div>");
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        private void BuildParameterView(RenderTreeBuilder builder)
        {
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", GetResponsiveClass() + " m-0 p-0 d-flex flex-column flex-grow-1");
            builder.AddAttribute(54, ScopeAttribute);

            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "d-flex flex-shrink-0 element-container-margin");
            builder.AddAttribute(57, "style", HtmlStyleHelper.GetControlGroupsHeadlineStyle());
            builder.AddAttribute(58, ScopeAttribute);
            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "flex-shrink-0");
            builder.AddAttribute(61, ScopeAttribute);
            // Back button for this pane: it uses sequence numbers 62..73 (before 75), padding 0
            // and medium height, and returns to the group list.
            AddBackButton(builder, 62, 0, WellKnownStyleConstants.MediumElementHeight, BackToGroups);
            builder.CloseElement();
            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "flex-grow-1");
            builder.AddAttribute(77, ScopeAttribute);
            builder.OpenComponent<LabelComponent>(78);
            builder.AddAttribute(79, "LabelClassString", "heavy-font-weight line-break large-label-text");
            builder.AddAttribute(80, "LabelStyleString", HtmlStyleHelper.GetControlGroupsHeadlineLabelStyle());
            builder.AddAttribute(81, "Text", GetParameterComponentHeadline());
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "d-flex flex-grow-1");
            builder.AddAttribute(85, ScopeAttribute);
            builder.OpenComponent<SequenceParameterComponent>(86);
            builder.AddAttribute(87, "Id", WellKnownElementIds.SequenceParameterGroupsComponent_ManualSequenceParameterComponentId);
            // The child gets the current group's parameters and all three ids; ParameterSource
            // tells it which id applies.
            builder.AddAttribute(88, "Parameters", _currentParams);
            builder.AddAttribute(89, "ShowBack", false);
            builder.AddAttribute(90, "PlantId", PlantId);
            builder.AddAttribute(91, "HardwareZoneId", HardwareZoneId);
            builder.AddAttribute(92, "SequenceId", SequenceId);
            builder.AddAttribute(93, "ParameterSource", ParameterSource);
            // Stores the rendered child so AddSubComponents can add it to SubComponents for update
            // forwarding.
            builder.AddComponentReferenceCapture(94, component => SequenceParameterComp = (SequenceParameterComponent)component);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void BuildManualControlView(RenderTreeBuilder builder)
        {
            builder.OpenElement(95, "div");
            builder.AddAttribute(96, "class", GetResponsiveClass() + " m-0 " + GetLeftVerticalSeparator() + " d-flex flex-column flex-grow-1");
            builder.AddAttribute(97, ScopeAttribute);

            builder.OpenElement(98, "div");
            builder.AddAttribute(99, "class", "d-flex flex-shrink-0 element-container-margin");
            builder.AddAttribute(100, "style", HtmlStyleHelper.GetControlGroupsHeadlineStyle());
            builder.AddAttribute(101, ScopeAttribute);
            // The manual pane shows its own back button only when it stands alone, either in
            // single view mode or with the parameter pane hidden. Side by side, the parameter
            // pane's button serves both.
            if (SingleViewMode || !_parameterViewIsVisible)
            {
                builder.OpenElement(102, "div");
                builder.AddAttribute(103, "class", "flex-shrink-0");
                builder.AddAttribute(104, ScopeAttribute);
                // Uses sequence numbers 105..116, which ends before the next element at 117.
                AddBackButton(builder, 105, 0, WellKnownStyleConstants.MediumElementHeight, BackToGroups);
                builder.CloseElement();
            }
            builder.OpenElement(117, "div");
            builder.AddAttribute(118, "class", "flex-grow-1");
            builder.AddAttribute(119, ScopeAttribute);
            // The "ManualControls" headline is shown only when the selected group has at least one
            // zone; the headline container is emitted either way.
            if (_currentZones.Count > 0)
            {
                builder.OpenComponent<LabelComponent>(120);
                builder.AddAttribute(121, "LabelClassString", "heavy-font-weight line-break large-label-text p-0");
                builder.AddAttribute(122, "LabelStyleString", HtmlStyleHelper.GetControlGroupsHeadlineLabelStyle());
                builder.AddAttribute(123, "Text", _localizer["ManualControls"].Value);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(125, "div");
            builder.AddAttribute(126, "class", "d-flex flex-grow-1");
            builder.AddAttribute(127, ScopeAttribute);
            builder.OpenComponent<ManualControlsComponent>(128);
            builder.AddAttribute(129, "Id", WellKnownElementIds.SequenceParameterGroupsComponent_ManualControlsComponentId);
            builder.AddAttribute(130, "Zones", _currentZones);
            builder.AddAttribute(131, "ShowBack", false);
            // Captured reference used by AddSubComponents; null until this pane has rendered.
            builder.AddComponentReferenceCapture(132, component => ManualControlsComp = (ManualControlsComponent)component);
            builder.CloseComponent();
            builder.CloseElement();

            // Empty element using the same column and separator classes as the pane; it has no
            // content.
            builder.OpenElement(134, "div");
            builder.AddAttribute(135, "class", " " + GetResponsiveClass() + " m-0 " + GetLeftVerticalSeparator());
            builder.AddAttribute(136, ScopeAttribute);
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Emits a transparent, borderless ButtonComponent with a left-arrow icon. It takes
        /// attribute sequence numbers sequence..sequence+11, so callers must leave that range free.
        /// Every back button gets the same Id constant.
        /// </summary>
        private void AddBackButton(RenderTreeBuilder builder, int sequence, int padding, int height, Func<Task> click)
        {
            builder.OpenComponent<ButtonComponent>(sequence);
            builder.AddAttribute(sequence + 1, "Id", WellKnownElementIds.SequenceParameterGroupsComponent_BackToOverviewButtonId);
            builder.AddAttribute(sequence + 2, "Padding", padding);
            builder.AddAttribute(sequence + 3, "WidthUnit", WellKnownLengthUnits.Auto);
            builder.AddAttribute(sequence + 4, "Height", height);
            builder.AddAttribute(sequence + 5, "Click", EventCallback.Factory.Create(this, click));
            builder.AddAttribute(sequence + 6, "Color", "#000");
            builder.AddAttribute(sequence + 7, "BackgroundColor", "transparent");
            builder.AddAttribute(sequence + 8, "IconClass", "arrowLeftIcon iconDark iconSizeSmall");
            builder.AddAttribute(sequence + 9, "ContentFlexDirection", WellKnownContentFlexDirection.Column);
            builder.AddAttribute(sequence + 10, "BorderWidth", 0);
            builder.AddAttribute(sequence + 11, "BorderStyle", "none");
            builder.CloseComponent();
        }
    }
}
