/*
 * Holds the step data that a diagram shape shows through its Content, and raises PropertyChanged
 * so bound templates update. Each setter stores the value and notifies only when the value
 * actually changes, so assigning an equal value raises no event.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System.ComponentModel;
using System.Diagnostics;

namespace GarreZa.Features.LogicDiagram.View;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
internal class ShapeInfo : INotifyPropertyChanged
{
    private string _name;

    public StepId StepId
    {
        get;
        set
        {
            // StepId feeds DebuggerDisplay, so both property names are raised.
            if (field != value)
            {
                field = value;
                OnPropertyChanged(nameof(DebuggerDisplay));
                OnPropertyChanged(nameof(StepId));
            }
        }
    }

    public StepId MappedStepId
    {
        get;
        set
        {
            if (field != value)
            {
                field = value;
                OnPropertyChanged(nameof(MappedStepId));
            }
        }
    }

    public string Name
    {
        get => _name;
        set
        {
            // Name also feeds DebuggerDisplay, so both are announced; strings compare by value, so
            // setting equal text raises nothing.
            if (value != _name)
            {
                _name = value;
                OnPropertyChanged(nameof(DebuggerDisplay));
                OnPropertyChanged(nameof(Name));
            }
        }
    }

    public StepType StepType
    {
        get;
        set
        {
            if (field != value)
            {
                field = value;
                OnPropertyChanged(nameof(StepType));
            }
        }
    }

    public bool IsEoc
    {
        get;
        set
        {
            if (field != value)
            {
                field = value;
                OnPropertyChanged(nameof(IsEoc));
            }
        }
    }

    /// <summary>
    /// The nq specifier in the DebuggerDisplay attribute makes the debugger show this as
    /// Name(StepId) without surrounding quotes.
    /// </summary>
    internal string DebuggerDisplay => $"{Name}({StepId})";

    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public event PropertyChangedEventHandler? PropertyChanged;
}
