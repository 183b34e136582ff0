/*
 * Turns an HmiPage into the text of a Razor page: a header with route, base class, injected
 * service and usings, then the markup for each element, then an @code block with fields, lifecycle
 * overrides and a value refresh method. BuildRazorPage wraps the page's elements once into
 * CustomPageElement records that carry a name derived from each element's id. The markup and the
 * code sections both use those names, so a tag's reference, its bound value field and the
 * generated statements that update it line up. Each element's markup comes from
 * UIDescriptionElementBuildHelper, and the bindings and event handlers are spliced into the tag
 * here.
 */
using System.Text;
using System.Text.RegularExpressions;
using GarreZa.Hmi.Common.BridelorProject;
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;
using GarreZa.Hmi.Model;
using GarreZa.Hmi.Model.HmiCustom;

namespace GarreZa.Hmi.Builder.Page
{
    internal class CustomPageBuilder
    {
        /// <summary>
        /// The page being generated; set once by the constructor and only read afterwards.
        /// </summary>
        private HmiPage _page;

        private CustomPageBuilder(HmiPage page)
        {
            _page = page;
        }

        /// <summary>
        /// Factory for the private constructor. The page is not checked here, so a null page only
        /// fails later, when BuildRazorPage reads its Elements.
        /// </summary>
        public static CustomPageBuilder Create(HmiPage page)
        {
            return new CustomPageBuilder(page);
        }

        public string BuildRazorPage(HmiSettings hmiSettings)
        {
            // Built once and passed to both the markup and the code section, because the markup
            // binds to fields such as ComponentX_value that the code section must declare under
            // the same names.
            var elements = CreateElements(_page.Elements);

            var razorPage = new StringBuilder();
            razorPage.AppendLine(BuildRazorPageHeader(_page.Name));
            razorPage.AppendLine(BuildRazorPageHtmlContent(elements));
            razorPage.AppendLine(BuildRazorPageCSharpContent(elements, hmiSettings));
            return razorPage.ToString();
        }

        private List<CustomPageElement> CreateElements(IReadOnlyList<UIDescriptionElement> elements)
        {
            var customPageElements = new List<CustomPageElement>();
            foreach (var item in elements)
            {
                // Removing the dashes from the GUID leaves 32 hex digits that form a valid C#
                // identifier, for example 3f2a9c1e-7b44-4d2a-9e61-0c5b8d7a1f22 becomes
                // Component3f2a9c1e7b444d2a9e610c5b8d7a1f22. Two elements with the same id would
                // declare the same fields twice in the generated code.
                var uniqueName = $"Component{item.ElementId.Guid.ToString().Replace("-", "")}";
                // HasProcessValue is true whenever ProcessValueInfo is non-null; later steps use
                // it to decide whether to emit write handlers, default values and refresh
                // statements for the element.
                var customPageElement = new CustomPageElement()
                {
                    Item = item,
                    UniqueName = uniqueName,
                    HasProcessValue = item.ProcessValueInfo is { },
                };

                customPageElements.Add(customPageElement);
            }

            return customPageElements;
        }

        #region page

        /// <summary>
        /// Builds the razor page header
        /// </summary>
        /// <returns>Returns the razor page header</returns>
        private string BuildRazorPageHeader(string pageName)
        {
            var header = new StringBuilder();
            // The page name is inserted verbatim as the route, so a page named Overview gets @page
            // "/Overview".
            header.AppendLine($"@page \"/{pageName}\"");
            header.AppendLine("@inherits ComponentPageBase");
            header.AppendLine("@inject IProcessValuePollingService IntervalService");
            // The usings block already ends with a newline and AppendLine adds another, which
            // leaves a blank line before the markup.
            header.AppendLine(BuildRazorPageUsings());
            return header.ToString();
        }

        /// <summary>
        /// Builds the razor page usings
        /// </summary>
        /// <returns>Returns the razor page usings</returns>
        private string BuildRazorPageUsings()
        {
            // These directives are only emitted as text; the namespaces they name must resolve in
            // the project that compiles the generated page, not in this builder.
            var usings = new StringBuilder();
            usings.AppendLine("@using Calsavex.Connectivity.Service;");
            usings.AppendLine("@using GarreZa.Hmi.Server.ProcessValue.Services;");
            usings.AppendLine("@using GarreZa.Hmi.Server.VelreNia.Shared.TestImpl;");
            usings.AppendLine("@using GarreZa.Hmi.Server.Service;");
            usings.AppendLine("@using GarreZa.Hmi.Server.Shared.Components.BaseComponents;");

            usings.AppendLine("@using GarreZa.Hmi.Server.VelreNia.Shared.Component.CustomArgs");
            usings.AppendLine("@using VelreNia.Shared.Component.Types;");
            usings.AppendLine("@using WpfGridLayout.Blazor;");
            usings.AppendLine("@using System.Text;");
            usings.AppendLine("@using System.Collections.Concurrent");
            usings.AppendLine("@using Calsavex.Connectivity.Common;");
            usings.AppendLine("@using GarreZa.Hmi.Server.VelreNia.Shared.Component.Ids;");
            usings.AppendLine("@using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;");
            return usings.ToString();
        }

        /// <summary>
        /// Builds the Html content of the page
        /// </summary>
        /// <returns>Returns the Html content of the page</returns>
        private string BuildRazorPageHtmlContent(IReadOnlyList<CustomPageElement> elements)
        {
            var htmlContent = new StringBuilder();

            // Add page structure
            htmlContent.AppendLine("<div class=\"row m-0 column-padding w-100 h-100\">");
            // The outer container fills the area, this one scrolls with overflow auto, and the
            // inner one is positioned relative, so it is the reference box for any absolutely
            // positioned element tags placed inside it.
            htmlContent.AppendLine("    <div class=\"row m-0 p-0 w-100 h-100\" style=\"overflow: auto;\">");
            htmlContent.AppendLine("        <div class=\"p-0\" style=\"position: relative;\"> ");

            // Add fields in Html
            var controls = GetElementTags(elements);
            foreach (var control in controls)
            {
                // Each tag is followed by a blank line in the generated markup.
                htmlContent.AppendLine(control);
                htmlContent.AppendLine();
            }

            htmlContent.AppendLine("        </div>");
            htmlContent.AppendLine("    </div>");
            htmlContent.AppendLine("</div>");

            return htmlContent.ToString();
        }

        /// <summary>
        /// get the razor page tags
        /// </summary>
        /// <returns>the razor page tags</returns>
        private List<string> GetElementTags(IReadOnlyList<CustomPageElement> elements)
        {
            var pageElementTags = new List<string>();
            foreach (var element in elements)
            {
                // An element type without a markup builder gets string.Empty here; AddEventsToTag
                // then finds no "/>" to replace and returns it empty, so the page gets only a
                // blank line for it while the @code section still declares its fields.
                var htmlElementTag = UIDescriptionElementBuildHelper.GetHtmlForElement(element.Item, element.UniqueName);
                var htmlElementTagWithEvents = AddEventsToTag(element, htmlElementTag);
                pageElementTags.Add(htmlElementTagWithEvents);
            }

            return pageElementTags;
        }

        /// <summary>
        /// Adds the needed events to the Html element
        /// </summary>
        /// <param name="element">the custom page element</param>
        /// <param name="htmlElementTag">the Html tag</param>
        /// <returns>The Html tag with the events</returns>
        private string AddEventsToTag(CustomPageElement element, string htmlElementTag)
        {
            // The extra attributes are collected here and later placed where the tag's closing
            // "/>" was. ElementType holds one value, so at most one of the branches below adds to
            // it, and types without a branch just get " />" back.
            var eventsAndAttributes = new StringBuilder();
            if (element.Item.SpecificInfo.ElementType == UIDescriptionElementTypes.Button)
            {
                // For a component named ComponentX this writes
                // StyleString="@($"{@GetButtonStyle(ComponentX)}")", so the component field is
                // passed to GetButtonStyle each time the page renders.
                eventsAndAttributes.AppendLine($" StyleString=\"@($\"{{@GetButtonStyle({element.UniqueName})}}\")\"");

                if (element.HasProcessValue)
                {
                    eventsAndAttributes.AppendLine(" MouseDown=\"(e) => ToggleProcessValue(e)\" ");
                }

                // The builder's own MouseDown is stripped from every button, so a button without a
                // process value ends up with no MouseDown handler at all.
                htmlElementTag = RemoveAttribute(htmlElementTag, "MouseDown");
            }
            if (element.Item.SpecificInfo.ElementType == UIDescriptionElementTypes.Gauge)
            {
                // The gauge reads the generated double field; the builder's CurrentValue is
                // removed so the attribute is not set twice.
                eventsAndAttributes.AppendLine($" CurrentValue=\"{element.UniqueName}_value\" ");
                htmlElementTag = RemoveAttribute(htmlElementTag, "CurrentValue");
            }

            if (element.Item.SpecificInfo.ElementType == UIDescriptionElementTypes.Label)
            {
                // The label text is bound to the string field, which OnInitialized fills with the
                // design text and RefreshValues overwrites with process values.
                eventsAndAttributes.AppendLine($" Text=\"@{element.UniqueName}_value\" ");
                htmlElementTag = RemoveAttribute(htmlElementTag, "Text");
            }

            if (element.Item.SpecificInfo.ElementType == UIDescriptionElementTypes.Checkbox)
            {
                eventsAndAttributes.AppendLine($" Value=\"@{element.UniqueName}_value\" ");
                // The value binding is always added, but the change handler only when there is a
                // process value to write; the builder's Value and CheckedChanged are removed in
                // both cases.
                if (element.HasProcessValue)
                {
                    eventsAndAttributes.AppendLine(" CheckedChanged=\"(e)=> SetProcessValue(e.Context, e.Value)\" ");
                }

                htmlElementTag = RemoveAttribute(htmlElementTag, "Value");
                htmlElementTag = RemoveAttribute(htmlElementTag, "CheckedChanged");
            }

            if (element.Item.SpecificInfo.ElementType == UIDescriptionElementTypes.Switch)
            {
                eventsAndAttributes.AppendLine($" State=\"@{element.UniqueName}_value\" ");
                // Same scheme as the checkbox: State is always bound to the bool field, and
                // ValueChanged writes back only for bound switches.
                if (element.HasProcessValue)
                {
                    eventsAndAttributes.AppendLine(" ValueChanged=\"(e)=> SetProcessValue(e.Context, e.Value)\" ");
                }
                htmlElementTag = RemoveAttribute(htmlElementTag, "State");
                htmlElementTag = RemoveAttribute(htmlElementTag, "ValueChanged");
            }

            if (element.Item.SpecificInfo.ElementType == UIDescriptionElementTypes.TextBox)
            {
                eventsAndAttributes.AppendLine($" Text=\"@{element.UniqueName}_value\" ");

                // Only text boxes bound to a process value get OnTextChanged; the builder's
                // OnTextChanged and Text are stripped either way.
                if (element.HasProcessValue)
                {
                    eventsAndAttributes.AppendLine(" OnTextChanged=\"(e)=> SetProcessValue(e)\" ");
                }

                htmlElementTag = RemoveAttribute(htmlElementTag, "OnTextChanged");
                htmlElementTag = RemoveAttribute(htmlElementTag, "Text");
            }


            // The collected attributes end with " />", so the replacement below closes the tag
            // again.
            eventsAndAttributes.Append(" />");

            // The removals above must run before this replacement, otherwise RemoveAttribute(…,
            // "Text") would also strip the Text binding just added. For example, <LabelComponent
            // Text="Hi" /> first loses Text="Hi" and then gets Text="@ComponentX_value" and a new
            // " />". Every "/>" in the tag is replaced, and a tag without one receives no extra
            // attributes.
            htmlElementTag = htmlElementTag.Replace("/>", eventsAndAttributes.ToString());
            return htmlElementTag;
        }

        private string RemoveAttribute(string htmlElementTag, string attributeName)
        {
            // Matches optional leading whitespace, the attribute name and "=", then an optional
            // value in double quotes, in single quotes, or unquoted up to whitespace or ">". With
            // attributeName Text, both ` Text="Hello"` and ` text='Hello'` match because of
            // IgnoreCase.
            var pattern = @"\s*" + attributeName + @"=(\s*(""[^""]*""|'[^']*'|[^\s>]+))?";

            // Every match is removed, so a repeated attribute disappears entirely; a tag without
            // the attribute comes back unchanged.
            return Regex.Replace(htmlElementTag, pattern, "", RegexOptions.IgnoreCase);
        }

        #endregion page

        #region CSharpFunctions

        /// <summary>
        /// Builds the C# content of the page
        /// </summary>
        /// <returns>Returns the C# content of the page</returns>
        private string BuildRazorPageCSharpContent(IReadOnlyList<CustomPageElement> elements, HmiSettings hmiSettings)
        {
            var cSharpContent = new StringBuilder();

            // Everything appended up to the closing brace becomes members of the generated
            // component class, as Razor treats an @code block.
            cSharpContent.AppendLine("@code{");

            cSharpContent.AppendLine(GetVariableDefinitionForComponents(elements));

            // Init & Lifecycle
            cSharpContent.AppendLine("#region Init/Lifecycle");
            // OnInitialized is emitted ahead of OnAfterRenderAsync; Blazor calls it before the
            // first render, so label and text box start values are already set when the page first
            // draws.
            cSharpContent.AppendLine(CreateInitValueMethod(elements));
            cSharpContent.AppendLine(CreateOnAfterRenderAsyncMethod(elements));
            cSharpContent.AppendLine("#endregion Init/Lifecycle");

            // Value update
            cSharpContent.AppendLine(CreateRefreshValueMethod(elements));

            cSharpContent.AppendLine("}");

            return cSharpContent.ToString();
        }

        private string GetVariableDefinitionForComponents(IReadOnlyList<CustomPageElement> elements)
        {
            var variables = new StringBuilder();
            foreach (var element in elements)
            {
                // The dictionary indexer throws KeyNotFoundException for an element type missing
                // from BlazorControlClassNames, which aborts building the whole page.
                var controlType = UIDescriptionElementBuildHelper.BlazorControlClassNames[element.Item.SpecificInfo.ElementType];
                var variableType = GetVariableType(element);
                variables.AppendLine($"private {controlType} {element.UniqueName};");
                // Each element gets two fields, for a label for example private LabelComponent
                // ComponentX; and private string ComponentX_value;.
                variables.AppendLine($"private {variableType} {element.UniqueName}_value;");
            }
            
            // The leading newline keeps the first field off the "@code{" line.
            return $@"{Environment.NewLine}{variables}";
        }

        /// <summary>
        /// Gauges hold a double, checkboxes and switches a bool, and every other type, buttons and
        /// shapes included, falls through to string like labels and text boxes.
        /// </summary>
        private static string GetVariableType(CustomPageElement element)
        {
            if (element.Item.SpecificInfo.ElementType is UIDescriptionElementTypes.Gauge)
            {
                return "double";
            }
            else if (element.Item.SpecificInfo.ElementType is UIDescriptionElementTypes.Label)
            {
                return "string";
            }
            else if (element.Item.SpecificInfo.ElementType is UIDescriptionElementTypes.Checkbox)
            {
                return "bool";
            }
            else if (element.Item.SpecificInfo.ElementType is UIDescriptionElementTypes.Switch)
            {
                return "bool";
            }
            else if (element.Item.SpecificInfo.ElementType is UIDescriptionElementTypes.TextBox)
            {
                return "string";
            }

            return "string";
        }

        /// <summary>
        /// Emits a collection initializer that maps each bound component's ComponentId to a
        /// VariableDefinition. Unbound elements are skipped, so a page without process values
        /// yields "_defaultElementValues = new()" followed by empty braces.
        /// </summary>
        private string InitDefaultProcessValues(IReadOnlyList<CustomPageElement> elements)
        {
            var values = new StringBuilder();
            values.AppendLine("_defaultElementValues = new()");
            values.AppendLine("{");
            foreach (var element in elements)
            {
                if (!element.HasProcessValue)
                {
                    continue;
                }

                // ProcessValueInfo is non-null here because unbound elements were skipped above. A
                // line looks like {ComponentX.ComponentId,
                // VariableDefinition.Create(…,"Main.Speed")}, and the trailing comma is legal in a
                // C# collection initializer.
                values.AppendLine($"{{{element.UniqueName}.ComponentId, {ToVariableDefinitionCreateString(element.Item.ProcessValueInfo!)}}},");
            }
            values.AppendLine("};");
            return $"{values}";
        }

        /// <summary>
        /// Creates the method that refreshes the values of the components
        /// </summary>
        /// <param name="elements">the page elements</param>
        /// <returns>the method string</returns>
        private string CreateRefreshValueMethod(IReadOnlyList<CustomPageElement> elements)
        {
            var method = new StringBuilder();
            method.AppendLine("#region Value Update");
            method.AppendLine();
            method.AppendLine("public override void RefreshValues(IDictionary<ProcessValueId, IProcessValue> updatedValues)");
            method.AppendLine("{");
            method.AppendLine();
            // All field updates run inside one InvokeAsync call, which Blazor uses to run the code
            // on the component's dispatcher, and the single StateHasChanged at the end re-renders
            // once for the whole batch.
            method.AppendLine("InvokeAsync(() =>");
            method.AppendLine("{");

            var value = "value";
            var number = 0;
            foreach (var element in elements)
            {
                // The counter advances for every element, skipped ones included, so local names
                // stay unique but can have gaps: if only elements 1 and 3 are bound, the locals
                // are value1 and value3.
                number++;
                var count = $"{value}{number}";

                if (!element.HasProcessValue)
                {
                    continue;
                }

                var elementType = element.Item.SpecificInfo.ElementType;

                if (elementType is UIDescriptionElementTypes.Label)
                {
                    // A label takes any non-null result as its text through ToString.
                    method.AppendLine($"var {count} = GetValue({element.UniqueName}.ComponentId);");
                    method.AppendLine($"if ({count} != null)");
                    method.AppendLine("{");
                    method.AppendLine($"{element.UniqueName}_value = {count}?.Value.ToString();");
                    method.AppendLine("}");
                }

                if (elementType is UIDescriptionElementTypes.Gauge)
                {
                    method.AppendLine($"var {count} = GetValue({element.UniqueName}.ComponentId);");
                    // A null or non-numeric result leaves the gauge value unchanged;
                    // double.TryParse without a format provider parses with the current culture,
                    // so the decimal separator depends on the server's culture.
                    method.AppendLine($"if (double.TryParse({count}?.Value.ToString(), out double {element.UniqueName}_currentValue))");
                    method.AppendLine("{");
                    method.AppendLine($"{element.UniqueName}_value = {element.UniqueName}_currentValue;");
                    method.AppendLine("}");
                }

                if (elementType is UIDescriptionElementTypes.Checkbox)
                {
                    method.AppendLine($"var {count} = GetValue({element.UniqueName}.ComponentId);");
                    // bool.TryParse only accepts "True" or "False", ignoring case and surrounding
                    // whitespace, so a value whose text is "1" leaves the checkbox unchanged.
                    method.AppendLine($"if (bool.TryParse({count}?.Value.ToString(), out bool {element.UniqueName}_currentValue))");
                    method.AppendLine("{");
                    method.AppendLine($"{element.UniqueName}_value = {element.UniqueName}_currentValue;");
                    method.AppendLine("}");
                }

                if (elementType is UIDescriptionElementTypes.Switch)
                {
                    method.AppendLine($"var {count} = GetValue({element.UniqueName}.ComponentId);");
                    // Same parsing rule as the checkbox: only text that reads as true or false
                    // changes the switch.
                    method.AppendLine($"if (bool.TryParse({count}?.Value.ToString(), out bool {element.UniqueName}_currentValue))");
                    method.AppendLine("{");
                    method.AppendLine($"{element.UniqueName}_value = {element.UniqueName}_currentValue;");
                    method.AppendLine("}");
                }

                if (elementType is UIDescriptionElementTypes.TextBox)
                {
                    method.AppendLine($"var {count} = GetValue({element.UniqueName}.ComponentId);");
                    // The type pattern uses the Type's ToString, which is its full name, so an
                    // Int32 variable yields "is System.Int32 ComponentX_currentValue". A value of
                    // any other runtime type leaves the text unchanged.
                    method.AppendLine($"if ({count}?.Value is {element.Item.ProcessValueInfo!.VariableType} {element.UniqueName}_currentValue)");
                    method.AppendLine("{");
                    method.AppendLine($"{element.UniqueName}_value = {element.UniqueName}_currentValue.ToString();");
                    method.AppendLine("}");
                }

                // Elements of types without a branch above, such as buttons and shapes, get only
                // this blank line and are not refreshed here.
                method.AppendLine();
            }

            method.AppendLine("StateHasChanged();");
            method.AppendLine("});");
            method.AppendLine();
            method.AppendLine("}");
            method.AppendLine();
            method.AppendLine("#endregion");
            return method.ToString();
        }

        /// <summary>
        /// For the post rendering
        /// </summary>
        /// <param name="elements">needed for the process value init</param>
        /// <returns>the string representnig the on after render call</returns>
        private string CreateOnAfterRenderAsyncMethod(IReadOnlyList<CustomPageElement> elements)
        {
            var method = new StringBuilder();

            method.AppendLine();

            // firstRender is true only once per component instance, so the handler creation, the
            // subscription and the default values run once, while the base call runs after every
            // render.
            method.AppendLine("protected override async Task OnAfterRenderAsync(bool firstRender)");
            method.AppendLine("{");

            method.AppendLine(" if (firstRender)");
            method.AppendLine(" {");
            method.AppendLine("     _velreNiaValueHandler = new(_valuePollingService);");
            method.AppendLine("     _valuePollingService.OnIntervalElapsed += IntervalElapsed;");
            // The default values are filled in the first-render branch, so the component fields
            // whose ComponentId they read have already been through a render.
            method.AppendLine(InitDefaultProcessValues(elements));
            method.AppendLine();
            method.AppendLine(" }");

            method.AppendLine();
            method.AppendLine(" await base.OnAfterRenderAsync(firstRender);");
            method.AppendLine();
            method.AppendLine("}");

            method.AppendLine();
            return method.ToString();
        }

        /// <summary>
        /// Creates the method to init all default values
        /// </summary>
        /// <returns>the method string</returns>
        private string CreateInitValueMethod(IReadOnlyList<CustomPageElement> elements)
        {
            var method = new StringBuilder();
            method.AppendLine();


            method.AppendLine("protected override void OnInitialized()");
            method.AppendLine("{");

            foreach (var element in elements)
            {
                // Labels start with their design text whether bound or not. A null LabelText makes
                // the ?. chain yield null, which interpolates as nothing and emits = "";.
                if (element.Item.SpecificInfo.ElementType is UIDescriptionElementTypes.Label)
                {
                    // Backslashes and quotes in the label text are escaped, so the text stays one
                    // string literal in the generated code.
                    method.AppendLine($"{element.UniqueName}_value = \"{element.Item.SpecificInfo.Get<string>(ElementSpecificProperties.LabelText)?.Replace("\\", "\\\\").Replace("\"", "\\\"")}\";");
                }
                else if (element.Item.SpecificInfo.ElementType is UIDescriptionElementTypes.TextBox
                         && !element.HasProcessValue)
                {
                    // Unbound text boxes start empty; bound ones keep the string field's default
                    // of null until RefreshValues assigns them.
                    method.AppendLine($"{element.UniqueName}_value = \"\";");
                }

                // A blank line is written for every element, including types that get no
                // statement.
                method.AppendLine();
            }

            method.AppendLine("}");
            method.AppendLine();
            return method.ToString();
        }

        /// <summary>
        /// Creates the code that builds the variable definition of a process value
        /// </summary>
        /// <param name="processValueInfo">the process value info</param>
        /// <returns>the creation code</returns>
        private string ToVariableDefinitionCreateString(VariableDefinition processValueInfo)
        {
            // This is the file name of the manifest module of the type's assembly, not the
            // assembly's display name.
            var assemblyName = processValueInfo.VariableType.Assembly.ManifestModule.Name;
            // For an Int32 variable this emits Type.GetType("System.Int32,<module file name>"), so
            // the generated page resolves the type again at run time instead of referring to it at
            // compile time.
            var typeString = $"Type.GetType(\"{processValueInfo.VariableType},{assemblyName}\")";
            // The PLC name is written as a string literal, for example
            // VariableDefinition.Create(Type.GetType(…),"Main.Speed").
            return $"VariableDefinition.Create({typeString},\"{processValueInfo.VariableFullPlcName}\")";
        }

        #endregion CSharpFunctions
    }
}
