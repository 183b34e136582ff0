/*
 * Assembles the text of one Razor page from a UI description in a single StringBuilder.
 * AddBlazorOverhead writes the page route and the @implements, @inject and @using directives.
 * AddPageContent writes nested wrapper divs; for a Grid page it also writes a WpfGridLayout grid
 * with one row definition and one column definition per count, followed by a Content section
 * filled row by row. Text is appended in call order and never cleared, so AddBlazorOverhead must
 * be called before AddPageContent for the directives to head the page. GetBlazorCode returns
 * everything appended so far.
 */
using GarreZa.Hmi.Model;
using GarreZa.Hmi.Model.VelreNiaProject.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GarreZa.Hmi.Builder
{
    public class BlazorCodeBuilder
    {
        /// <summary>
        /// Holds all the page text; a second AddPageContent call appends another full layout after
        /// the first.
        /// </summary>
        private StringBuilder blazorStringBuilder = new StringBuilder();
        private StringBuilder codeBuilder = new StringBuilder();
        private StringBuilder callbackBuilder = new StringBuilder();

        private List<HmiParameterEntity> _params = new List<HmiParameterEntity>();

        public string GetBlazorCode() => blazorStringBuilder.ToString();

        /// <summary>
        /// Opens an outer div and writes an empty spacer row, then opens a scrolling container and
        /// a relatively positioned div; the three closing tags after the branch match these three
        /// open divs.
        /// </summary>
        public void AddPageContent(UIDescription description)
        {
            blazorStringBuilder.AppendLine("<div class=\"row m-0 column-padding w-100 h-100\">");
            
            blazorStringBuilder.AppendLine("<div class=\"row p-0 element-container-margin\">");
            blazorStringBuilder.AppendLine("</div>");
            
            blazorStringBuilder.AppendLine("<div class=\"row m-0 p-0 w-100 h-100\" style=\"overflow: auto;\">");
            // position: relative makes this div the reference box for absolutely positioned
            // descendants.
            blazorStringBuilder.AppendLine("<div class=\"p-0\" style=\"position: relative;\"> ");
            
            // Any EditorType other than Grid or Fixed writes only the wrapper divs.
            if (description.EditorType == HmiPageTypes.Grid)
            {
                // The "\n" in the text plus the line break added by AppendLine leaves an empty
                // line after the tag.
                blazorStringBuilder.AppendLine("<WpfGridLayout.Blazor.Grid>\n");

                blazorStringBuilder.AppendLine(GetRowStringBuilder(description).ToString());

                blazorStringBuilder.AppendLine(GetColumnStringBuilder(description).ToString());

                blazorStringBuilder.AppendLine(AddItemsToGrid(description).ToString());

                blazorStringBuilder.AppendLine("</WpfGridLayout.Blazor.Grid>\n");
            }
            else if(description.EditorType == HmiPageTypes.Fixed)
            {
                blazorStringBuilder.AppendLine(GetFixedElements(description).ToString());
            }

            blazorStringBuilder.AppendLine("</div>");
            blazorStringBuilder.AppendLine("</div>");
            blazorStringBuilder.AppendLine("</div>");
            // This trailing spacer row mirrors the one written just after the outer div opens.
            blazorStringBuilder.AppendLine("<div class=\"row p-0 element-container-margin \">");
            blazorStringBuilder.AppendLine("</div>");
        }

        private StringBuilder GetFixedElements(UIDescription description)
        {
            var fixedString = new StringBuilder();

            return fixedString;
        }

        private StringBuilder GetRowStringBuilder(UIDescription description)
        {
            var rowStringBuilder = new StringBuilder();

            rowStringBuilder.Append("<RowDefinitions>\n");
            // A RowCount of 3 writes three empty RowDefinition tags; a count of zero or less
            // leaves RowDefinitions empty.
            for (int i = 0; i < description.RowCount; i++)
            {
                rowStringBuilder.Append("<WpfGridLayout.Blazor.RowDefinition/>\n");
            }
            rowStringBuilder.Append("</RowDefinitions>\n");

            return rowStringBuilder;
        }
        private StringBuilder GetColumnStringBuilder(UIDescription description)
        {
            var colStringBuilder = new StringBuilder();

            colStringBuilder.Append("<ColumnDefinitions>\n");
            // Works like the rows: one ColumnDefinition tag per ColumnCount, and none for zero or
            // less.
            for (int i = 0; i < description.ColumnCount; i++)
            {
                colStringBuilder.Append("<WpfGridLayout.Blazor.ColumnDefinition/>\n");
            }
            colStringBuilder.Append("</ColumnDefinitions>\n");

            return colStringBuilder;
        }

        private StringBuilder AddItemsToGrid(UIDescription description)
        {
            StringBuilder gridBuilder = new StringBuilder();

            gridBuilder.AppendLine("<Content>");

            // Rows are written in list order; each is a pair of an index and a row.
            description.Rows.ForEach((row) =>
            {
                gridBuilder.Append(AddRowUIDescription(row));
            });

            gridBuilder.AppendLine("</Content>");

            return gridBuilder;
        }

        private StringBuilder AddRowUIDescription(Tuple<int, UIDescriptionRow> row)
        {
            var addElementsString = new StringBuilder();

            return addElementsString;
        }

        private UIDescriptionElementSpecificInfo GetInfoForElement(UIDescriptionRow row, UIDescriptionElement element)
        {
            return row.SpecificInfos.First(info => info.ElementId == element.ElementId);
        }

        public void AddBlazorOverhead(UIDescription description)
        {
            // The route is the description's Name, inserted unescaped, e.g. "Tank" gives @page
            // "/Tank".
            blazorStringBuilder.AppendLine($"@page \"/{description.Name}\"");
            // The leading '@' character joins the first string to give "@implements IDisposable".
            // The directive lines are separated by "\r\n", while AppendLine adds
            // Environment.NewLine only after the last one.
            blazorStringBuilder.AppendLine('@' + "implements IDisposable\r\n" +
                "@inject IProcessValuePollingService IntervallService\r\n" +
                "@using Calsavex.Connectivity.Service;\r\n" +
                "@using GarreZa.Hmi.Server.ProcessValue.Services;\r\n" +
                "@using GarreZa.Hmi.Server.VelreNia.Shared.TestImpl;\r\n" +
                "@using GarreZa.Hmi.Server.Service;\r\n" +
                "@using GarreZa.Hmi.Server.Shared.Components.BaseComponents;\r\n" +
                "@using GarreZa.Hmi.Server.VelreNia.Shared.Component.CustomArgs@using VelreNia.Shared.Component.Types;@using WpfGridLayout.Blazor;\r\n" +
                "@using System.Text;\r\n" +
                "@using System.Collections.Concurrent\r\n" +
                "@using Calsavex.Connectivity.Common;\r\n");
        }
    }
}
