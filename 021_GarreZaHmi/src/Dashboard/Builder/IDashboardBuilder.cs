/*
 * Builds a dashboard page from a list of component infos that is set beforehand.
 */
using System.Collections.Generic;
using GarreZa.Hmi.Dashboard.Model;

namespace GarreZa.Hmi.Dashboard.Builder;

internal interface IDashboardBuilder
{
    HmiDashboardPage Build();
    void SetComponents(IList<IDashboardComponentInfoEntity> dashboardComponentInfos);
}
