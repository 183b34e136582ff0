/*
 * A list box control whose XAML bindings resolve against its own Variables collection. A
 * context-menu click removes the selected item from that collection. Replacing the collection
 * raises PropertyChanged so bindings pick up the new instance.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Aspects.Metalama.Notification;

namespace GarreZa.Features.Plc.View;

/// <inheritdoc cref="UserControl" />
public partial class PlcVariableListBox : UserControl, INotifyPropertyChanged
{
    private ObservableCollection<PlcVariableListBoxItem> _variables;

    /// <summary>Initializes a new instance of the <see cref="PlcVariableListBox" /> class.</summary>
    public PlcVariableListBox()
    {
        this.InitializeComponent();
        // Using the control itself as DataContext makes the XAML bindings read the control's own
        // properties, such as Variables.
        this.DataContext = this;
    }

    [Notify] public ObservableCollection<PlcVariableListBoxItem> Variables
    {
        get
        {
            return this._variables;
        }

        set
        {
            // This compares references, so assigning the same collection instance again raises no
            // notification.
            if (value == this._variables)
            {
                return;
            }

            this._variables = value;
            this.OnPropertyChanged("Variables");
        }
    }

    private void MenuItemContextMenuEntryRemoveFromList_Click(object sender, RoutedEventArgs e)
    {
        if (this.ListBoxVariableList.SelectedItem is PlcVariableListBoxItem item)
        {
            // This edits the collection in place rather than replacing it, so only the
            // collection's own change events fire, not Variables' PropertyChanged.
            this.Variables.Remove(item);
        }
    }

    protected void OnPropertyChanged(string name)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public event PropertyChangedEventHandler? PropertyChanged;
}
