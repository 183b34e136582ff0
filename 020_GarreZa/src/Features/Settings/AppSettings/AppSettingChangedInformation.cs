/*
 * Describes a change to one app setting: which setting changed, plus an optional old and new
 * value. Both values are wrapped in Maybe, so a missing value is Nothing rather than null.
 * Instances come only from the three Create overloads, which set any value they are not given to
 * Nothing.
 */
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Features.Settings.AppSettings;

internal class AppSettingChangedInformation
{
    public AppSettingId SettingId { get; }
    public Maybe<object> ValueOld { get; }
    private Maybe<object> ValueNew { get; }

    private AppSettingChangedInformation(AppSettingId settingId, Maybe<object> valueOld, Maybe<object> valueNew)
    {
        SettingId = settingId;
        ValueOld = valueOld;
        ValueNew = valueNew;
    }

    /// <summary>
    /// Use this when neither value is known; both old and new become Nothing.
    /// </summary>
    public static AppSettingChangedInformation Create(AppSettingId settingId)
    {
        return new AppSettingChangedInformation(settingId, Maybe.Nothing<object>(), Maybe.Nothing<object>());
    }

    /// <summary>
    /// Use this when only the previous value is known; the new value becomes Nothing.
    /// </summary>
    public static AppSettingChangedInformation Create(AppSettingId settingId, Maybe<object> valueOld)
    {
        return new AppSettingChangedInformation(settingId, valueOld, Maybe.Nothing<object>());
    }

    public static AppSettingChangedInformation Create(AppSettingId settingId, Maybe<object> valueOld,
        Maybe<object> valueNew)
    {
        return new AppSettingChangedInformation(settingId, valueOld, valueNew);
    }
}
