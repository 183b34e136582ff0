/*
 * Immutable notice that a given app setting changed, optionally carrying the old and new values as
 * Maybe wrappers. The three Create overloads fill any value not supplied with Maybe.Nothing, so
 * consumers test for presence instead of null.
 */
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Settings
{
    internal class AppSettingChangedInformation
    {
        public AppSettingId SettingId { get; }
        public Maybe<object> ValueOld { get; }

        /// <summary>
        /// Private, so only this class can read the new value; outside code sees just the setting
        /// id and the old value.
        /// </summary>
        private Maybe<object> ValueNew { get; }

        private AppSettingChangedInformation(AppSettingId settingId, Maybe<object> valueOld, Maybe<object> valueNew)
        {
            SettingId = settingId;
            ValueOld = valueOld;
            ValueNew = valueNew;
        }

        public static AppSettingChangedInformation Create(AppSettingId settingId)
        {
            return new AppSettingChangedInformation(settingId, Maybe.Nothing<object>(), Maybe.Nothing<object>());
        }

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
}
