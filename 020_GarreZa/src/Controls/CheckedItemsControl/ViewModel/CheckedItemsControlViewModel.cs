using System.Collections.ObjectModel;
using System.Windows.Controls;
using Calsavex.Wpf.ViewModel;

namespace GarreZa.Controls.CheckedItemsControl.ViewModel;

/// <summary>
/// The nodes that the checked items tree shows.
/// </summary>
internal class CheckedItemsControlViewModel : ViewModelBase
{
    private ObservableCollection<TreeViewItem> _items = [];

    public ObservableCollection<TreeViewItem> Items
    {
        get => _items;
        set
        {
            _items = value;
            OnPropertyChanged();
        }
    }
}
