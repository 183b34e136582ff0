/*
 * Holds one editable row: a generated Id, a Name, a list of data-type choices with the selected
 * one, and a Derived text. Each setter returns early when the value is unchanged and otherwise
 * raises PropertyChanged with the property's name. IsDerived is computed from SelectedDataType and
 * has no setter, so the SelectedDataType setter also raises the notification for it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Calsavex.Aspects.Metalama.Notification;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.Plc.View;

public class PlcVariableListBoxItem : INotifyPropertyChanged
{
    private Guid _id;
    private ObservableCollection<FunctionConnectionDataTypes> _dataTypes;
    private FunctionConnectionDataTypes _selectedDataType;
    private string _name;
    private string _derived;

    public Guid Id
    {
        get
        {
            return this._id;
        }
        set
        {
            if (this._id == value)
            {
                return;
            }

            this._id = value;
            OnPropertyChanged("Id");
        }
    }

    public PlcVariableListBoxItem()
    {
        // Id and the two strings are assigned through their setters, so Name and Derived start as
        // empty strings instead of null. No handler can be attached yet, so these notifications go
        // nowhere.
        this.Id = Guid.NewGuid();
        this.Name = string.Empty;
        this.Derived = string.Empty;
    }

    [Notify] public ObservableCollection<FunctionConnectionDataTypes> DataTypes
    {
        get
        {
            return this._dataTypes;
        }
        set
        {
            // Reference comparison: a different collection with the same contents still counts as
            // a change and notifies.
            if (value == this._dataTypes)
            {
                return;
            }

            this._dataTypes = value;
            this.OnPropertyChanged("DataTypes");
        }
    }

    [Notify]
    public FunctionConnectionDataTypes SelectedDataType
    {
        get
        {
            return this._selectedDataType;
        }
        set
        {
            if (value == this._selectedDataType)
            {
                return;
            }

            this._selectedDataType = value;
            // IsDerived depends only on SelectedDataType, so it must be announced here. Without
            // this line, bindings to IsDerived would keep showing a stale value.
            this.OnPropertyChanged("IsDerived");
            this.OnPropertyChanged("SelectedDataType");
        }
    }

    [Notify] public string Name
    {
        get
        {
            return this._name;
        }
        set
        {
            // String == compares contents, so assigning an equal string raises no notification.
            if (value == this._name)
            {
                return;
            }

            this._name = value;
            this.OnPropertyChanged("Name");
        }
    }

    [Notify] public string Derived
    {
        get
        {
            return this._derived;
        }
        set
        {
            if (value == this._derived)
            {
                return;
            }

            this._derived = value;
            this.OnPropertyChanged("Derived");
        }
    }

    public bool IsDerived
    {
        get
        {
            // True only for the derived data type. Any other selection, including the default enum
            // value, gives false.
            return this.SelectedDataType == FunctionConnectionDataTypes.derived;
        }
    }

    protected void OnPropertyChanged(string name)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public event PropertyChangedEventHandler PropertyChanged;
}
