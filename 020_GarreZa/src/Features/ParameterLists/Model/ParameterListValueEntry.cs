/*
 * Defines the editable row model for one value of a parameter list, and the ParameterSelection
 * object used for its parameter-reference cells. Both types raise PropertyChanged from their
 * setters only when the value actually changes. Display attributes take captions from
 * ParameterListResource, and GridFormat names the cell template for each of the three selections.
 * ParameterSelection derives which of the select or clear buttons is visible from whether its id
 * is empty.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Calsavex.Aspects.Metalama.Notification;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.Grid;

namespace GarreZa.Features.ParameterLists.Model;

[NotifyAll]
public class ParameterListValueEntry : INotifyPropertyChanged
{
    private ParameterListValueId _id;
    private StepId _stepId;
    /// <summary>
    /// Has no initializer, so it stays null until assigned; the mapper does not set it.
    /// </summary>
    private string _stepName;
    private string _stepGroupName;
    [BrowsableAttribute(false)]
    public ParameterListValueId Id
    {
        get => _id;
        set
        {
            if (value != _id)
            {
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }
    }
    [BrowsableAttribute(false)]
    public StepId StepId
    {
        get => _stepId;
        set
        {
            if (value != _stepId)
            {
                _stepId = value;
                OnPropertyChanged(nameof(StepId));
            }
        }
    }

    [ReadOnly(true)]
    [Display(ResourceType = typeof(ParameterListResource), Name = nameof(ParameterListResource.ParameterListValueEntry_StepName))]
    public string StepName
    {
        get => _stepName;
        set
        {
            if (value != _stepName)
            {
                _stepName = value;
                OnPropertyChanged(nameof(StepName));
            }
        }
    }

    [ReadOnly(true)]
    [Display(ResourceType = typeof(ParameterListResource), Name = nameof(ParameterListResource.ParameterListValueEntry_StepGroupName))]
    public string StepGroupName
    {
        get => _stepGroupName;
        set
        {
            if (value != _stepGroupName)
            {
                _stepGroupName = value;
                OnPropertyChanged(nameof(StepGroupName));
            }
        }
    }
    [Display(ResourceType = typeof(ParameterListResource), Name = nameof(ParameterListResource.ParameterListValueEntry_ValueName))]
    public required string ValueName { get; init; }

    private float _value;
    private AnalogFunction _function;
    private ParameterSelection _parameter;

    private ParameterSelection _windowPositiveParameter;

    private ParameterSelection _windowNegativeParameter;

    [Display(ResourceType = typeof(ParameterListResource), Name = nameof(ParameterListResource.ParameterListValueEntry_Value))]
    public float Value
    {
        get => _value;
        set
        {
            // A NaN value is never equal to itself, so assigning NaN while the stored value is NaN
            // still raises a notification.
            if (value != _value)
            {
                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }
    }

    [Display(ResourceType = typeof(ParameterListResource), Name = nameof(ParameterListResource.ParameterListValueEntry_Function))]
    public AnalogFunction Function
    {
        get => _function;
        set
        {
            // Changing Function does not update the IsEnabled flags of the window selections. The
            // mapper sets those only when loading.
            if (value != _function)
            {
                _function = value;
                OnPropertyChanged(nameof(Function));
            }
        }
    }
    [Display(ResourceType = typeof(ParameterListResource), Name = nameof(ParameterListResource.ParameterListValueEntry_Parameter))]
    [GridFormat(TemplateName = "SelectParameter")]
    public ParameterSelection Parameter
    {
        get => _parameter;
        set
        {
            // Compares references, so assigning a different selection object with the same id
            // still notifies. Changes inside the current selection are raised by that object, not
            // by this entry.
            if (!ReferenceEquals(value, _parameter))
            {
                _parameter = value;
                OnPropertyChanged(nameof(Parameter));
            }
        }
    }

    [Display(ResourceType = typeof(ParameterListResource), Name = nameof(ParameterListResource.ParameterListValueEntry_WindowPositiveParameter))]
    [GridFormat(TemplateName = "SelectParameterMax")]
    public ParameterSelection WindowPositiveParameter
    {
        get => _windowPositiveParameter;
        set
        {
            if (!ReferenceEquals(value, _windowPositiveParameter))
            {
                _windowPositiveParameter = value;
                OnPropertyChanged(nameof(WindowPositiveParameter));
            }
        }
    }

    [Display(ResourceType = typeof(ParameterListResource), Name = nameof(ParameterListResource.ParameterListValueEntry_WindowNegativeParameter))]
    [GridFormat(TemplateName = "SelectParameterMin")]
    public ParameterSelection WindowNegativeParameter
    {
        get => _windowNegativeParameter;
        set
        {
            if (!ReferenceEquals(value, _windowNegativeParameter))
            {
                _windowNegativeParameter = value;
               OnPropertyChanged(nameof(WindowNegativeParameter));
            }
        }
    }

    /// <summary>
    /// Shared by every setter. Handlers run synchronously on the calling thread.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public event PropertyChangedEventHandler? PropertyChanged;
}

/// <summary>
/// Holds one parameter reference for a grid cell, together with its display text, its enabled state
/// and the visibility of its select and clear buttons.
/// </summary>
public class ParameterSelection : INotifyPropertyChanged
{
    private ParameterId _parameterId;
    /// <summary>
    /// Shown until something assigns a real display text.
    /// </summary>
    private string _displayText = @"---";
    private bool _isEnabled = true;
    public ParameterId ParameterId
    {
        get => _parameterId;
        set
        {
            // An unchanged id returns early, so none of the three notifications is raised.
            if (_parameterId == value) return;
            // IsSelectVisible and IsClearVisible have no setters of their own, so their changes
            // are raised here. Without this, bound buttons would keep their old visibility.
            _parameterId = value;
            //Make sure we update the visibility of the select/clear buttons
            OnPropertyChanged(nameof(IsSelectVisible));
            OnPropertyChanged(nameof(IsClearVisible));
            //Just in case it is not notified by Calsavex Notify
            OnPropertyChanged(nameof(ParameterId));
        }
    }
    [Notify]
    public string DisplayText
    {
        get => _displayText;
        set
        {
            if (value != _displayText)
            {
                _displayText = value; OnPropertyChanged(nameof(DisplayText));
            }
        }
    }
    [Notify]
    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            if (value != _isEnabled)
            {
                _isEnabled = value; OnPropertyChanged(nameof(IsEnabled));
            }
        }
    }
    /// <summary>
    /// A selection counts as empty when the Guid inside its id is Guid.Empty, as it is for a
    /// default ParameterId. Exactly one of the select and clear buttons is visible at any time.
    /// </summary>
    public bool IsSelectVisible => ParameterId.Guid == Guid.Empty;
    public bool IsClearVisible => !IsSelectVisible;

    /// <summary>
    /// Notify that an individual property changed.
    /// </summary>
    /// <param name="name">The name of the property that changed.</param>
    protected void OnPropertyChanged(string name)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
    public event PropertyChangedEventHandler? PropertyChanged;
}
