/*
 * Fixed id that AppSettingsService attaches to recent-files change notices.
 */
using System;

namespace GarreZa.Settings
{
    static class WellknownAppSettingIds
    {
        public static AppSettingId RecentOpenedProjectFiles { get; } =
            new AppSettingId(Guid.Parse("a3bd2d19-c6dd-46f8-bdfc-88ae9c822061"));
    }
}
