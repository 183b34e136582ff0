/*
 * Holds the three editable values of an external I/O connection point. DriverConnectionPointHelper
 * copies them onto the point's DTO under the Hardware, Persistent and Description keys. Each
 * setter raises OnPropertyChanged only when the stored value actually changes.
 */
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;
using GarreZa.Pages.Properties.Model;
using System;

namespace GarreZa.Driver.DriverEditor.Model;

internal class DriverConnectionPointPropertiesExternalIo : PropertySetDefinition
{
    private bool _persistent;
    private FunctionHardwareDirection _hardware;
    private string? _description;

    public bool Persistent
    {
        get => _persistent;
        set
        {
            if (_persistent == value)
            {
                return;
            }

            _persistent = value;

            OnPropertyChanged(nameof(Persistent));
        }
    }
    public FunctionHardwareDirection Hardware
    {
        get => _hardware;
        set
        {
            if (_hardware == value)
            {
                return;
            }

            _hardware = value;

            OnPropertyChanged(nameof(Hardware));
        }
    }
    public string? Description
    {
        get => _description;
        set
        {
            // An ordinal comparison treats strings that differ only by case as a change. A null
            // and an empty string also count as different.
            if (string.Equals(_description, value, StringComparison.Ordinal))
            {
                return;
            }

            _description = value;

            OnPropertyChanged(nameof(Description));
        }
    }

    protected string Validate(string columnName)
    {
        return string.Empty;
    }
}
