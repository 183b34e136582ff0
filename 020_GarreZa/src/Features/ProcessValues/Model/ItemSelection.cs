/*
 * Holds the target picked for a grid row as a Guid, together with display text and an enabled
 * flag, and reports changes through INotifyPropertyChanged. Guid.Empty means nothing is picked.
 * The two visibility properties are derived from the id, so Id's setter announces them as well as
 * itself.
 */
using System;
using System.Windows.Controls;
using Calsavex.Aspects.Metalama.Notification;

namespace GarreZa.Features.ProcessValues.Model;

internal class ItemSelection : System.ComponentModel.INotifyPropertyChanged
{

    private Guid id;

    public Guid Id
    {
        get => id;
        set
        {
            // Assigning the current value returns early, so bindings see no change event.
            if (this.id == value)
            {
                return;
            }

            this.id = value;
            
            // The derived visibility properties have no setters, so a new id only reaches the view
            // through these notifications.
            OnPropertyChanged(nameof(IsSelectVisible));
            OnPropertyChanged(nameof(IsClearVisible));
            OnPropertyChanged(nameof(Id));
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
                _displayText = value;
                OnPropertyChanged(nameof(DisplayText));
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
                _isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }
    }

    /// <summary>
    /// An id of Guid.Empty shows the select action; any other id shows the clear action.
    /// </summary>
    public bool IsSelectVisible => id == Guid.Empty;
    public bool IsClearVisible => !IsSelectVisible;

    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
    }

    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

    #region Fields

    private string _displayText = string.Empty;
    private bool _isEnabled = true;

    #endregion
}
