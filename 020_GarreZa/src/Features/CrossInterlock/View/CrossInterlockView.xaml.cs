using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Wpf.View;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Logic;
using Bridelor.Project.Model.Types;
using GarreZa.Dialogs;
using GarreZa.Features.CrossInterlock.Helper;
using GarreZa.Features.CrossInterlock.ViewModel;
using GarreZa.Model;
using GarreZa.Services;
using Telerik.Windows.Controls;

namespace GarreZa.Features.CrossInterlock.View
{
    class InterlockColumnInfo
    {
        public ZoneId ZoneId { get; set; }

        internal int ZoneValueIndex { get; set; }

        internal string ZoneName { get; set; }

        internal ZoneType ZoneType { get; set; }

        internal SystemZoneType SystemZoneType { get; set; }

    }

    class InterlockTableData
    {
        public ZoneId ZoneId { get; set; }
        public string Name { get; set; }

        public bool HmiButton { get; set; }

        public string HmiButtonText { get; set; }
        public ObservableCollection<bool> ZoneCrossInterlockValues { get; set; }
        public ObservableCollection<bool> EnabledValues { get; set; }
    }

    class ZoneInfo
    {
        public bool UsedAsHmiButton { get; set; }

        public ZoneId ZoneId { get; set; }
        internal string Name { get; set; }

        internal ZoneType ZoneType { get; set; }

        internal SystemZoneType SystemZoneType { get; set; }

        internal string HmiButtonText { get; set; }
    }

    internal static class ZoneInfoFilter
    {
        /// <summary>
        /// A zone becomes a table row only if it is used as an HMI button, is neither virtual nor
        /// generated, and has system type Zone. Mechanical zones never become rows.
        /// </summary>
        internal static bool IsRowEntry(ZoneInfo currZoneInfo)
        {
            if (!currZoneInfo.UsedAsHmiButton)
            {
                return false;
            }
            switch (currZoneInfo.ZoneType)
            {
                case ZoneType.Virtual:
                case ZoneType.Generated:
                    return false;
            }

            if (currZoneInfo.SystemZoneType != SystemZoneType.Zone)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Columns accept only standard or shared zones of system type Zone or MechanicalZone, so a
        /// zone can be a column without being a row.
        /// </summary>
        internal static bool IsColumnEntry(ZoneInfo currZoneInfo)
        {
            if (currZoneInfo.ZoneType is not (ZoneType.Standard or ZoneType.Shared))
            {
                return false;
            }

            if (currZoneInfo.SystemZoneType is not (SystemZoneType.Zone or SystemZoneType.MechanicalZone))
            {
                return false;
            }

            return true;
        }
    }
}
