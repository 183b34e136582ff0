/*
 * Holds seven permission flags for data binding and converts them to and from permission ids. Each
 * flag corresponds to one well-known permission Guid. GetPermissions builds an id list from the
 * set flags, and SetPermissions sets flags from an id list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Bridelor.Project.Model.Ids;
using GarreZa.Hmi.Common.Authentication;
using WellKnownPermissions = GarreZa.Hmi.Plugin.Model.User.WellKnownPermissions;

namespace GarreZa.Features.Hmi.Users.ViewModel;

internal class UserPermissionsViewModel : Calsavex.Wpf.ViewModel.ViewModelBase
{
    private bool _systemManage;
    private bool _writeProcessValue;
    private bool _readProcessValue;
    private bool _writeHistoryValue;
    private bool _readHistoryValue;
    private bool _writeSettings;
    private bool _readSettings;

    /// <summary>
    /// Each setter ignores an unchanged value, so binding updates raise a change notification only
    /// on a real change.
    /// </summary>
    public bool SystemManage
    {
        get => _systemManage;
        set
        {
            if (_systemManage == value) return;

            _systemManage = value;
            OnPropertyChanged();
        }
    }

    public bool WriteProcessValue
    {
        get => _writeProcessValue;
        set
        {
            if (_writeProcessValue == value) return;

            _writeProcessValue = value;
            OnPropertyChanged();
        }
    }

    public bool ReadProcessValue
    {
        get => _readProcessValue;
        set
        {
            if (_readProcessValue == value) return;

            _readProcessValue = value;
            OnPropertyChanged();
        }
    }

    public bool WriteHistoryValue
    {
        get => _writeHistoryValue;
        set
        {
            if (_writeHistoryValue == value) return;

            _writeHistoryValue = value;
            OnPropertyChanged();
        }
    }

    public bool ReadHistoryValue
    {
        get => _readHistoryValue;
        set
        {
            if (_readHistoryValue == value) return;

            _readHistoryValue = value;
            OnPropertyChanged();
        }
    }

    public bool WriteSettings
    {
        get => _writeSettings;
        set
        {
            if (_writeSettings == value) return;

            _writeSettings = value;
            OnPropertyChanged();
        }
    }

    public bool ReadSettings
    {
        get => _readSettings;
        set
        {
            if (_readSettings == value) return;

            _readSettings = value;
            OnPropertyChanged();
        }
    }

    public override void Dispose()
    {
    }

    public override void Initialize()
    {
    }

    public override Task InitializeAsync()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Ids are added in a fixed order whatever order the flags were set in. Example: SystemManage
    /// and ReadSettings true, all others false, gives [IdSystemManage, IdReadSettings]. With no
    /// flags set the list is empty.
    /// </summary>
    public List<UserPermissionId> GetPermissions()
    {
        var result = new List<UserPermissionId>();

        if (SystemManage)
        {
            result.Add(new UserPermissionId(WellKnownPermissions.IdSystemManage.Guid));
        }

        if (WriteProcessValue)
        {
            result.Add(new UserPermissionId(WellKnownPermissions.IdWriteProcessValue.Guid));
        }

        if (ReadProcessValue)
        {
            result.Add(new UserPermissionId(WellKnownPermissions.IdReadProcessValue.Guid));
        }

        if (WriteHistoryValue)
        {
            result.Add(new UserPermissionId(WellKnownPermissions.IdWriteHistoryValue.Guid));
        }
        
        if (ReadHistoryValue)
        {
            result.Add(new UserPermissionId(WellKnownPermissions.IdReadHistoryValue.Guid));
        }

        if (WriteSettings)
        {
            result.Add(new UserPermissionId(WellKnownPermissions.IdWriteSettings.Guid));
        }

        if (ReadSettings)
        {
            result.Add(new UserPermissionId(WellKnownPermissions.IdReadSettings.Guid));
        }

        return result;
    }

    /// <summary>
    /// Only sets flags to true and never clears them, so call it on a fresh instance or clear the
    /// flags first. Example: with WriteSettings already true, passing [IdReadSettings] leaves both
    /// flags true. Ids that match no known permission are ignored, and duplicate ids have no extra
    /// effect. A null list throws when enumerated.
    /// </summary>
    internal void SetPermissions(List<UserPermissionId> permissions)
    {
        foreach (var permission in permissions)
        {
            if (permission.Guid == WellKnownPermissions.IdSystemManage.Guid)
            {
                SystemManage = true;
            }

            if (permission.Guid == WellKnownPermissions.IdWriteProcessValue.Guid)
            {
                WriteProcessValue = true;
            }

            if (permission.Guid == WellKnownPermissions.IdReadProcessValue.Guid)
            {
                ReadProcessValue = true;
            }

            if (permission.Guid == WellKnownPermissions.IdWriteHistoryValue.Guid)
            {
                WriteHistoryValue = true;
            }

            if (permission.Guid == WellKnownPermissions.IdReadHistoryValue.Guid)
            {
                ReadHistoryValue = true;
            }

            if (permission.Guid == WellKnownPermissions.IdWriteSettings.Guid)
            {
                WriteSettings = true;
            }

            if (permission.Guid == WellKnownPermissions.IdReadSettings.Guid)
            {
                ReadSettings = true;
            }
        }
    }
}
