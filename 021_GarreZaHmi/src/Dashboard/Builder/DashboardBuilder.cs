/*
 * Produces a page named "Dashboard" whose Code is Razor markup laid out from component
 * descriptions. Each SetComponents call regenerates Code and replaces it. Build returns the same
 * page instance every time, so a later SetComponents changes a page that was already returned.
 * Components are sorted by row and then by column, and grouped by row. Each row becomes a grid
 * container div, and each component becomes a div whose Bootstrap column class is derived from its
 * column span.
 */
using GarreZa.Hmi.Dashboard.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GarreZa.Hmi.Dashboard.Builder
{
    public class DashboardBuilder : IDashboardBuilder
    {
        private const string Name = "Dashboard";
        private const string OuterRowClass = "row m-0 dashboard-padding";
        private const string InnerRowClass = "row m-0 p-0 element-gap";
        private const string ComponentGroupClass = "row m-0 p-0 dashboard-grid-container";
        private const string ComponentClass = "dashboard-component dashboard-padding";
        /// <summary>
        /// A span of 1 gives col-3, and a span of 4 gives col-12, the full width of the 12-column
        /// grid.
        /// </summary>
        private const int ResponsiveClassMultiplier = 3;

        private HmiDashboardPage _hmiDashboardPage;

        public DashboardBuilder()
        {
            _hmiDashboardPage = new(Name);
        }

        public HmiDashboardPage Build() => _hmiDashboardPage;

        public void SetComponents(IList<IDashboardComponentInfoEntity> dashboardComponentInfos)
        {
            // A null collection throws before Code is touched, so any earlier Code stays in place.
            if (dashboardComponentInfos == null)
            {
                throw new ArgumentNullException("Collection of dashboard components can not be null!");
            }
            _hmiDashboardPage.Code = GenerateCode(dashboardComponentInfos);
        }

        private string GenerateCode(IList<IDashboardComponentInfoEntity> dashboardComponentInfos)
        {
            var result = new StringBuilder();

            AppendPageHeader(result);
            result.AppendLine();
            AppendPageContent(result, dashboardComponentInfos);

            return result.ToString();
        }

        private void AppendPageContent(StringBuilder sb, IList<IDashboardComponentInfoEntity> dashboardComponentInfos)
        {
            sb.AppendLine($"<div class=\"{OuterRowClass}\">");
            sb.AppendLine($"\t<div class=\"{InnerRowClass}\">");
            // GroupBy keeps the sorted order, so rows appear in ascending order and components
            // appear by column within a row; gaps in the row numbers produce no empty rows.
            var groupedByRow = dashboardComponentInfos.OrderBy(c => c.Row).ThenBy(c => c.Column).GroupBy(c => c.Row);
            foreach (var group in groupedByRow)
            {
                sb.AppendLine($"\t\t<div class=\"{ComponentGroupClass}\">");
                foreach (var component in group)
                {
                    sb.AppendLine($"\t\t\t<div class=\"{ComponentClass} {GetResponsiveClass(component.ColumnSpan)}\">");
                    AppendComponentString(sb, component);
                    sb.AppendLine("\t\t\t </div>");
                }
                sb.AppendLine("\t\t </div>");
            }
            
            sb.AppendLine("\t</div>");
            sb.AppendLine("</div>");

        }

        private void AppendPageHeader(StringBuilder sb)
        {
            // The route uses the page name, which gives @page "/Dashboard".
            sb.AppendLine($"@page \"/{_hmiDashboardPage.Name}\"");
            sb.AppendLine("@using GarreZa.Hmi.Server.VelreNia.Dashboard.Components");
            sb.AppendLine("@using GarreZa.Hmi.Server.VelreNia.Dashboard.Model");
        }

        private void AppendComponentString(StringBuilder sb, IDashboardComponentInfoEntity componentInfo)
        {
            sb.Append($"\t\t\t\t");
            // The tag is the type's simple Name, e.g. a type Chart gives <Chart followed by a
            // space.
            sb.Append($"<{componentInfo.Type.Name} ");
            foreach (var keyValuePair in componentInfo.Parameters)
            {
                // Each parameter becomes Key="Value" followed by a space, with the value inserted
                // as given, e.g. Title="Tank".
                sb.Append($"{keyValuePair.Key}=\"{keyValuePair.Value}\" ");
            }
            // Closes the tag after the trailing space, so the output ends like Title="Tank"  />.
            sb.AppendLine(" />");
        }

        private string GetResponsiveClass(int columnSpan) => $"col-{columnSpan * ResponsiveClassMultiplier}";
    }
}
