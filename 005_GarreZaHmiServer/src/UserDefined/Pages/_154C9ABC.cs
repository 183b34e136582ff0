/*
 * Operator page, reachable at two routes, that places a button, label, switch, checkbox and text
 * box at fixed coordinates and ties each one to a process variable. Rendering reads plain backing
 * fields. After the first render, the captured component references supply ComponentIds, which are
 * mapped to variable definitions while the page subscribes to the polling service's interval
 * event. RefreshValues later pulls current values by ComponentId, converts them into the backing
 * fields and requests a re-render. User input flows the other way, through the ToggleProcessValue
 * and SetProcessValue callbacks.
 */
namespace GarreZa.Hmi.Server.UserDefined.Pages;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;

using Calsavex.Connectivity.Common;

using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;
using GarreZa.Hmi.Server.Shared.Service;
using GarreZa.Hmi.Server.VelreNia.Shared.Component;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.CustomArgs;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Ids;

/// <summary>
/// Both route templates resolve to this same component, and neither takes parameters.
/// </summary>
[Route("/154C9ABC")]
[Route("/StringA")]
public class _154C9ABC : ComponentPageBase
{
    /// <summary>
    /// Reference fields like this one stay null until Blazor runs the reference capture after the
    /// first render, so nothing may read ComponentId from them before then.
    /// </summary>
    private ButtonComponent Componentc432b1e7dd794075b59c7ced7cc72b74;
    private LabelComponent Component0bc997cb6395426fa277e1a4e4f7d4bc;
    /// <summary>
    /// Label text used by the render; OnInitialized sets it to a literal, and RefreshValues
    /// overwrites it with the process value.
    /// </summary>
    private string Component0bc997cb6395426fa277e1a4e4f7d4bc_value;
    private SwitchComponent Component7fbecc0a36af4f4cbdfa6cb4ae3dfae0;
    /// <summary>
    /// Switch and checkbox states start false and change only when RefreshValues parses a boolean
    /// for them.
    /// </summary>
    private bool Component7fbecc0a36af4f4cbdfa6cb4ae3dfae0_value;
    private CheckboxComponent Componentefd46d547b894c75bde36010131cadb6;
    private bool Componentefd46d547b894c75bde36010131cadb6_value;
    private TextBoxComponent Component0cca1789be9b45229085a6d015e6cc9b;
    /// <summary>
    /// The text box value is kept as an int and rendered through ToString, so the default 0 shows
    /// as "0" before any refresh.
    /// </summary>
    private int Component0cca1789be9b45229085a6d015e6cc9b_value;

    /// <summary>
    /// Resolved by dependency injection when the component is created; the subscription in
    /// OnAfterRenderAsync goes through _valuePollingService instead.
    /// </summary>
    [Inject]
    private IProcessValuePollingService IntervalService { get; set; }

    /// <summary>
    /// Sequence numbers are fixed literals from 0 to 112 that Blazor uses to diff renders, so each
    /// must stay unique within this method and constant across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row m-0 column-padding w-100 h-100");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row m-0 p-0 w-100 h-100");
        builder.AddAttribute(4, "style", "overflow: auto;");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "p-0");
        builder.AddAttribute(7, "style", "position: relative;");
        // Controls are positioned by X and Y: the button at (10,10), the label at (100,100), the
        // switch at (300,300), the checkbox at (400,400) and the text box at (500,500).
        builder.OpenComponent<Shared.Components.BaseComponents.ButtonComponent>(8);
        builder.AddAttribute(9, "X", RuntimeHelpers.TypeCheck<System.Nullable<int>>(10));
        builder.AddAttribute(10, "Y", RuntimeHelpers.TypeCheck<System.Nullable<int>>(10));
        builder.AddAttribute(11, "BackgroundColor", "#FFFFFF");
        builder.AddAttribute(12, "Padding", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(13, "Margin", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(14, "OutlineWidth", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(15, "OutlineStyle", "");
        builder.AddAttribute(16, "OutlineColor", "");
        builder.AddAttribute(17, "BorderWidth", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(18, "BorderStyle", "");
        builder.AddAttribute(19, "BorderColor", "");
        builder.AddAttribute(20, "ZIndex", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(21, "Width", RuntimeHelpers.TypeCheck<int>(100));
        builder.AddAttribute(22, "Height", RuntimeHelpers.TypeCheck<int>(40));
        builder.AddAttribute(23, "Content", "b1");
        // On the first render the reference argument is still null because capture happens
        // afterwards; the ?? "" keeps this attribute a non-null string whenever GetButtonStyle
        // returns null.
        builder.AddAttribute(24, "StyleString", RuntimeHelpers.TypeCheck<System.String>(GetButtonStyle(Componentc432b1e7dd794075b59c7ced7cc72b74) ?? ""));
        // Pressing the button hands the ButtonEventArgs to ToggleProcessValue; the page itself
        // keeps no button state to flip.
        builder.AddAttribute<ButtonEventArgs>(25, "MouseDown", RuntimeHelpers.TypeCheck<EventCallback<ButtonEventArgs>>(EventCallback.Factory.Create<ButtonEventArgs>(this, e => ToggleProcessValue(e))));
        builder.AddComponentReferenceCapture(26, __value => {
            Componentc432b1e7dd794075b59c7ced7cc72b74 = (Shared.Components.BaseComponents.ButtonComponent)__value;
        });
        builder.CloseComponent();
        builder.AddMarkupContent(27, "\r\n\r\n\r\n            ");
        builder.OpenComponent<Shared.Components.BaseComponents.LabelComponent>(28);
        builder.AddAttribute(29, "X", RuntimeHelpers.TypeCheck<System.Nullable<int>>(100));
        builder.AddAttribute(30, "Y", RuntimeHelpers.TypeCheck<System.Nullable<int>>(100));
        builder.AddAttribute(31, "Color", "");
        builder.AddAttribute(32, "BackgroundColor", "#FFFFFF");
        builder.AddAttribute(33, "Padding", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(34, "Margin", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(35, "OutlineWidth", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(36, "OutlineStyle", "");
        builder.AddAttribute(37, "OutlineColor", "");
        builder.AddAttribute(38, "BorderWidth", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(39, "BorderStyle", "");
        builder.AddAttribute(40, "BorderColor", "");
        builder.AddAttribute(41, "ZIndex", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(42, "FontSize", RuntimeHelpers.TypeCheck<int>(16));
        builder.AddAttribute(43, "FontFamily", "");
        // Bound to the backing field, so the label reads "label" until a refresh supplies a
        // process value.
        builder.AddAttribute(44, "Text", RuntimeHelpers.TypeCheck<System.String>(Component0bc997cb6395426fa277e1a4e4f7d4bc_value));
        builder.AddComponentReferenceCapture(45, __value => {
            Component0bc997cb6395426fa277e1a4e4f7d4bc = (Shared.Components.BaseComponents.LabelComponent)__value;
        });
        builder.CloseComponent();
        builder.AddMarkupContent(46, "\r\n\r\n\r\n            ");
        builder.OpenComponent<Shared.Components.BaseComponents.SwitchComponent>(47);
        builder.AddAttribute(48, "X", RuntimeHelpers.TypeCheck<System.Nullable<int>>(300));
        builder.AddAttribute(49, "Y", RuntimeHelpers.TypeCheck<System.Nullable<int>>(300));
        builder.AddAttribute(50, "Color", "");
        builder.AddAttribute(51, "BackgroundColor", "#FFFFFF");
        builder.AddAttribute(52, "Padding", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(53, "Margin", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(54, "OutlineWidth", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(55, "OutlineStyle", "");
        builder.AddAttribute(56, "OutlineColor", "");
        builder.AddAttribute(57, "BorderWidth", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(58, "BorderStyle", "");
        builder.AddAttribute(59, "BorderColor", "");
        builder.AddAttribute(60, "ZIndex", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(61, "Width", RuntimeHelpers.TypeCheck<int>(100));
        builder.AddAttribute(62, "Height", RuntimeHelpers.TypeCheck<int>(40));
        builder.AddAttribute(63, "FontSize", RuntimeHelpers.TypeCheck<int>(16));
        builder.AddAttribute(64, "FontFamily", "");
        builder.AddAttribute(65, "OnText", "");
        builder.AddAttribute(66, "OffText", "");
        builder.AddAttribute(67, "State", RuntimeHelpers.TypeCheck<System.Boolean>(Component7fbecc0a36af4f4cbdfa6cb4ae3dfae0_value));
        // The switch reports a tuple of event info and new state, and both parts go to
        // SetProcessValue. The backing field is not written here; only RefreshValues updates it.
        builder.AddAttribute<ValueTuple<ComponentEventInfo, bool>>(68, "ValueChanged", RuntimeHelpers.TypeCheck<EventCallback<ValueTuple<ComponentEventInfo, bool>>>(EventCallback.Factory.Create<ValueTuple<ComponentEventInfo, bool>>(this, e => SetProcessValue(e.Item1, e.Item2))));
        builder.AddComponentReferenceCapture(69, __value => {
            Component7fbecc0a36af4f4cbdfa6cb4ae3dfae0 = (Shared.Components.BaseComponents.SwitchComponent)__value;
        });
        builder.CloseComponent();
        builder.AddMarkupContent(70, "\r\n\r\n\r\n            ");
        builder.OpenComponent<Shared.Components.BaseComponents.CheckboxComponent>(71);
        builder.AddAttribute(72, "X", RuntimeHelpers.TypeCheck<System.Nullable<int>>(400));
        builder.AddAttribute(73, "Y", RuntimeHelpers.TypeCheck<System.Nullable<int>>(400));
        builder.AddAttribute(74, "Color", "");
        builder.AddAttribute(75, "BackgroundColor", "#FFFFFF");
        builder.AddAttribute(76, "Padding", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(77, "Margin", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(78, "OutlineWidth", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(79, "OutlineStyle", "");
        builder.AddAttribute(80, "OutlineColor", "");
        builder.AddAttribute(81, "BorderWidth", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(82, "BorderStyle", "");
        builder.AddAttribute(83, "BorderColor", "");
        builder.AddAttribute(84, "ZIndex", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(85, "Width", RuntimeHelpers.TypeCheck<int>(25));
        builder.AddAttribute(86, "Height", RuntimeHelpers.TypeCheck<int>(25));
        builder.AddAttribute(87, "FontSize", RuntimeHelpers.TypeCheck<int>(16));
        builder.AddAttribute(88, "FontFamily", "");
        builder.AddAttribute(89, "CheckedText", "checkBox");
        builder.AddAttribute(90, "UncheckedText", "not checkBox");
        builder.AddAttribute(91, "Value", RuntimeHelpers.TypeCheck<System.Boolean>(Componentefd46d547b894c75bde36010131cadb6_value));
        // Same tuple shape and handler as the switch, so checkbox and switch writes take one path.
        builder.AddAttribute<ValueTuple<ComponentEventInfo, bool>>(92, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<ValueTuple<ComponentEventInfo, bool>>>(EventCallback.Factory.Create<ValueTuple<ComponentEventInfo, bool>>(this, e => SetProcessValue(e.Item1, e.Item2))));
        builder.AddComponentReferenceCapture(93, __value => {
            Componentefd46d547b894c75bde36010131cadb6 = (Shared.Components.BaseComponents.CheckboxComponent)__value;
        });
        builder.CloseComponent();
        builder.AddMarkupContent(94, "\r\n\r\n\r\n            ");
        builder.OpenComponent<Shared.Components.BaseComponents.TextBoxComponent>(95);
        builder.AddAttribute(96, "X", RuntimeHelpers.TypeCheck<System.Nullable<int>>(500));
        builder.AddAttribute(97, "Y", RuntimeHelpers.TypeCheck<System.Nullable<int>>(500));
        builder.AddAttribute(98, "BackgroundColor", "#FFFFFF");
        builder.AddAttribute(99, "Padding", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(100, "Margin", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(101, "OutlineWidth", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(102, "OutlineStyle", "");
        builder.AddAttribute(103, "OutlineColor", "");
        builder.AddAttribute(104, "BorderWidth", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(105, "BorderStyle", "");
        builder.AddAttribute(106, "BorderColor", "");
        builder.AddAttribute(107, "ZIndex", RuntimeHelpers.TypeCheck<int>(0));
        builder.AddAttribute(108, "Width", RuntimeHelpers.TypeCheck<int>(300));
        builder.AddAttribute(109, "Height", RuntimeHelpers.TypeCheck<int>(25));
        builder.AddAttribute(110, "Text", RuntimeHelpers.TypeCheck<System.String>(Component0cca1789be9b45229085a6d015e6cc9b_value.ToString()));
        // Typed text goes to SetProcessValue as TextBoxEventArgs; the int backing field is not
        // parsed or changed here.
        builder.AddAttribute<TextBoxEventArgs>(111, "OnTextChanged", RuntimeHelpers.TypeCheck<EventCallback<TextBoxEventArgs>>(EventCallback.Factory.Create<TextBoxEventArgs>(this, e => SetProcessValue(e))));
        builder.AddComponentReferenceCapture(112, __value => {
            Component0cca1789be9b45229085a6d015e6cc9b = (Shared.Components.BaseComponents.TextBoxComponent)__value;
        });
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Runs before the first render, so the label starts with this text instead of null.
    /// </summary>
    protected override void OnInitialized()
    {
        Component0bc997cb6395426fa277e1a4e4f7d4bc_value = "label";
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Guarded so that the handler and the event subscription are created once; repeating them
        // on later renders would attach another IntervalElapsed handler each time.
        if (firstRender)
        {
            // This block has to run after the first render because ComponentId is read from
            // references that are null before reference capture.
            _velreNiaValueHandler = new VelreNiaValueHandler(_valuePollingService);
            _valuePollingService.OnIntervalElapsed += IntervalElapsed;
            // Maps each control's ComponentId to a type and an address. The label's entry is
            // declared Boolean, so RefreshValues turns its value into the text "True" or "False"
            // through ToString; the text box entry is Int32, which matches the int pattern used
            // there.
            _defaultElementValues = new()
            {
                {Componentc432b1e7dd794075b59c7ced7cc72b74.ComponentId, VariableDefinition.Create(Type.GetType("System.Boolean,System.Private.CoreLib.dll"), "Test.UnitTestAddress.b1") },
                {Component0bc997cb6395426fa277e1a4e4f7d4bc.ComponentId, VariableDefinition.Create(Type.GetType("System.Boolean,System.Private.CoreLib.dll"), "Test.UnitTestAddress.label") },
                {Component7fbecc0a36af4f4cbdfa6cb4ae3dfae0.ComponentId, VariableDefinition.Create(Type.GetType("System.Boolean,System.Private.CoreLib.dll"), "Test.UnitTestAddress.switch" ) },
                {Componentefd46d547b894c75bde36010131cadb6.ComponentId, VariableDefinition.Create(Type.GetType("System.Boolean,System.Private.CoreLib.dll"), "Test.UnitTestAddress.checkBox" ) },
                {Component0cca1789be9b45229085a6d015e6cc9b.ComponentId, VariableDefinition.Create(Type.GetType("System.Int32,System.Private.CoreLib.dll"), "Test.UnitTestAddress.textBox" ) }
            };
        }
        // Called after the map and the subscription exist, so any base logic on the first render
        // already sees them.
        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Reads each value through GetValue by ComponentId rather than from updatedValues, so every
    /// refresh re-reads all four bound controls; a missing value leaves its field unchanged.
    /// </summary>
    public override void RefreshValues(IDictionary<ProcessValueId, IProcessValue> updatedValues)
    {
        // InvokeAsync runs the body on the component's dispatcher, where StateHasChanged must be
        // called. The returned task is not awaited, so RefreshValues can return before the fields
        // change.
        InvokeAsync(() =>
        {
            // Any non-null value is shown through ToString; null keeps the previous text.
            if (GetValue(Component0bc997cb6395426fa277e1a4e4f7d4bc.ComponentId) is {} labelValue)
            {
                Component0bc997cb6395426fa277e1a4e4f7d4bc_value = labelValue.Value.ToString();
            }
            // Null or unparsable text leaves the state as it is: true becomes "True", which
            // TryParse accepts, while a value such as 1 becomes "1" and fails.
            if (bool.TryParse(GetValue(Component7fbecc0a36af4f4cbdfa6cb4ae3dfae0.ComponentId)?.Value.ToString(), out var switchState))
            {
                Component7fbecc0a36af4f4cbdfa6cb4ae3dfae0_value = switchState;
            }
            if (bool.TryParse(GetValue(Componentefd46d547b894c75bde36010131cadb6.ComponentId)?.Value.ToString(), out var checkBoxState))
            {
                Componentefd46d547b894c75bde36010131cadb6_value = checkBoxState;
            }
            // Only a boxed int matches: 42 sets the field to 42 and renders as "42", while a long
            // or string value is ignored.
            if (GetValue(Component0cca1789be9b45229085a6d015e6cc9b.ComponentId)?.Value is int { } textBoxValue)
            {
                Component0cca1789be9b45229085a6d015e6cc9b_value = textBoxValue;
            }
            // Requested on every refresh, even when no field changed.
            StateHasChanged();
        });
    }
}
