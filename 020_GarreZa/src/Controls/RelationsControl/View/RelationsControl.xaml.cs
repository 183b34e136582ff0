/*
 * Shows an editable list of relations bound to its own Items collection. The delete menu removes
 * the relation behind the clicked entry, SetItems replaces the contents and GetItems returns a
 * separate list copy.
 */
using Calsavex.Wpf.View;
using GarreZa.Controls.RelationsControl.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Controls.RelationsControl.View
{
    /// <summary>
    /// Interaction logic for RelationsControl.xaml
    /// </summary>
    public partial class RelationsControl : UserControlBase
    {
        public ObservableCollection<Relation> Items { get; set; } = [];

        public RelationsControl()
        {
            InitializeComponent();

            // Using itself as the DataContext lets the XAML bind to Items directly.
            DataContext = this;
        }

        private void MenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                if (menuItem.DataContext is Relation relation)
                {
                    Items.Remove(relation);
                }
            }
        }

        public void SetItems(IEnumerable<Relation> relations)
        {
            // The input is copied before Clear, so passing Items itself, or a query over it, still
            // refills the list instead of ending up empty.
            var newItems = relations.ToList();
            Items.Clear();
            foreach (var relation in newItems)
            {
                Items.Add(relation);
            }
        }

        public IList<Relation> GetItems()
        {
            return Items.ToList();
        }

    }
}
