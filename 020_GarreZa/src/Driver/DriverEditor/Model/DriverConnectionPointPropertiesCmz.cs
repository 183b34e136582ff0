/*
 * Holds the editable values for a Cmz connection point. DriverConnectionPointHelper reads all nine
 * public properties and writes each one onto a connection point DTO. Every setter stores the new
 * value and raises OnPropertyChanged with the property's own name only when the value differs from
 * the stored one, so assigning an equal value raises no notification.
 */
using Bridelor.Project.Model.Ids;
using GarreZa.Pages.Properties.Model;
using System;

namespace GarreZa.Driver.DriverEditor.Model;

internal class DriverConnectionPointPropertiesCmz : PropertySetDefinition
{
    private bool _autoReset;
    private bool _cmz;
    private bool _declarationAsInput;
    private bool _disableAuto;
    /// <summary>
    /// Stored as a plain int with no range check, so zero or negative values are accepted as they
    /// are.
    /// </summary>
    private int _errorDelay;
    private string? _hmiDisplayText;
    private bool _inverted;
    private string? _description;
    private GroupInfoId _group;

    public bool AutoReset
    {
        get => _autoReset;
        set
        {
            if (_autoReset == value)
            {
                return;
            }

            _autoReset = value;

            OnPropertyChanged(nameof(AutoReset));
        }
    }
    public bool Cmz
    {
        get => _cmz;
        set
        {
            if (_cmz == value)
            {
                return;
            }

            _cmz = value;

            OnPropertyChanged(nameof(Cmz));
        }
    }
    public bool DeclarationAsInput
    {
        get => _declarationAsInput;
        set
        {
            if (_declarationAsInput == value)
            {
                return;
            }

            _declarationAsInput = value;

            OnPropertyChanged(nameof(DeclarationAsInput));
        }
    }
    public bool DisableAuto
    {
        get => _disableAuto;
        set
        {
            if (_disableAuto == value)
            {
                return;
            }

            _disableAuto = value;

            OnPropertyChanged(nameof(DisableAuto));
        }
    }
    public int ErrorDelay
    {
        get => _errorDelay;
        set
        {
            if (_errorDelay == value)
            {
                return;
            }

            _errorDelay = value;

            OnPropertyChanged(nameof(ErrorDelay));
        }
    }
    /// <summary>
    /// Compared ordinally, so "Text" and "text" count as a change and raise a notification. Two
    /// nulls count as equal, while null and an empty string count as different.
    /// </summary>
    public string? HmiDisplayText
    {
        get => _hmiDisplayText;
        set
        {
            if (string.Equals(_hmiDisplayText, value, StringComparison.Ordinal))
            {
                return;
            }

            _hmiDisplayText = value;

            OnPropertyChanged(nameof(HmiDisplayText));
        }
    }
    public bool Inverted
    {
        get => _inverted;
        set
        {
            if (_inverted == value)
            {
                return;
            }

            _inverted = value;

            OnPropertyChanged(nameof(Inverted));
        }
    }
    public string? Description
    {
        get => _description;
        set
        {
            if (string.Equals(_description, value, StringComparison.Ordinal))
            {
                return;
            }

            _description = value;

            OnPropertyChanged(nameof(Description));
        }
    }
    /// <summary>
    /// Uses the == operator of GroupInfoId, so whether two ids count as equal depends on how that
    /// type defines equality.
    /// </summary>
    public GroupInfoId Group
    {
        get => _group;
        set
        {
            if (_group == value)
            {
                return;
            }

            _group = value;

            OnPropertyChanged(nameof(Group));
        }
    }

    protected string Validate(string columnName)
    {
        return string.Empty;
    }
}
