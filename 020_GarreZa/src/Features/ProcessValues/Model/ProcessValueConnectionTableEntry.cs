/*
 * Represents one process value connection as an editable grid row, holding its id, name,
 * description, connection type and the selected target. Each setter ignores a value equal to the
 * current one. Otherwise it stores the value and raises PropertyChanged with the property's name.
 * The Display attributes take column captions and descriptions from ProcessValuesResource.
 * Browsable(false) marks Id and Description, and GridFormat names a "SelectItem" template for the
 * target column.
 */
using System.ComponentModel.DataAnnotations;
using Calsavex.Aspects.Metalama.Notification;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

using GarreZa.Controls.Grid;

namespace GarreZa.Features.ProcessValues.Model;

using System;
using System.ComponentModel;

internal class ProcessValueConnectionTableEntry : INotifyPropertyChanged
{

    #region Members

    private ProcessValueConnectionId id;
    private string name;
    private string description;
    private ProcessValueConnectionType connectionType;
    /// <summary>
    /// A new row starts with an ItemSelection whose Id is Guid.Empty, so its select action is
    /// visible and its clear action is not.
    /// </summary>
    private ItemSelection _selectedItem = new ItemSelection();

    #endregion

    #region Properties

    [Browsable(false)]
    public ProcessValueConnectionId Id
    {
        get => this.id;
        set
        {
            if (this.id == value)
            {
                return;
            }

            this.id = value;
            this.OnPropertyChanged(nameof(this.Id));
        }
    }

    [Display(ResourceType = typeof(ProcessValuesResource), Name = nameof(ProcessValuesResource.ProcessValueConnectionTableEntry_Name), Description = nameof(ProcessValuesResource.ProcessValueConnectionTableEntry_Name))]
    public string Name
    {
        get => this.name;
        set
        {
            // The comparison is ordinal, so changing only the case, as from "pump" to "Pump",
            // counts as a change and notifies. The static string.Equals treats two nulls as equal,
            // so assigning null to the still-unset field raises nothing.
            if (string.Equals(this.name, value, StringComparison.Ordinal))
            {
                return;
            }

            this.name = value;
            this.OnPropertyChanged(nameof(this.Name));
        }
    }

    [Browsable(false)]
    public string Description
    {
        get => this.description;
        set
        {
            if (string.Equals(this.description, value, StringComparison.Ordinal))
            {
                return;
            }

            this.description = value;
            this.OnPropertyChanged(nameof(this.Description));
        }
    }

    [Display(ResourceType = typeof(ProcessValuesResource), Name = nameof(ProcessValuesResource.ProcessValueConnectionTableEntry_ConnectionType), Description = nameof(ProcessValuesResource.ProcessValueConnectionTableEntry_ConnectionType))]
    public ProcessValueConnectionType ConnectionType
    {
        get => this.connectionType;
        set
        {
            if (this.connectionType == value)
            {
                return;
            }

            this.connectionType = value;
            this.OnPropertyChanged(nameof(this.ConnectionType));
        }
    }

    [Notify]
    [Display(ResourceType = typeof(ProcessValuesResource), Name = nameof(ProcessValuesResource.ProcessValueConnectionTableEntry_Target), Description = nameof(ProcessValuesResource.ProcessValueConnectionTableEntry_Target))]
    [GridFormat(TemplateName = "SelectItem")]
    public ItemSelection SelectedItem
    {
        get => _selectedItem;
        set
        {
            // This compares references. A different ItemSelection instance with the same Id still
            // notifies, while edits made inside the current instance raise its own events and
            // never raise SelectedItem here.
            if (value != _selectedItem)
            {
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }
    }

    #endregion

    #region Functions

    /// <summary>
    /// Every setter in this class routes through this method, passing the property name that
    /// bindings match against.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    #endregion
}
