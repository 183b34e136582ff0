/*
 * Fixed type ids for HMI setting and group info entries, parsed from constant GUID strings.
 */
namespace GarreZa.Hmi.Controls.Wpf.Entities;

internal static class WellknownHmiTypes
{
    public static HmiSettingTypeId HmiSetting = new(Guid.Parse("528fbbbb-76a9-45d5-9799-e22e098bb364"));
    public static HmiSettingTypeId GroupInfo = new(Guid.Parse("f47f4fb3-4aaa-4236-bc1d-ae8d4716c051"));
}
