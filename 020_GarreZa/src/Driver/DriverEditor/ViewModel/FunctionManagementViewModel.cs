/*
 * Shows a list of driver template table entries with one selected entry and lets entries be
 * removed. Initialize does nothing. InitializeAsync copies InitData into DriverTemplates and
 * selects the first entry. Delete removes an entry only from that displayed collection. Because
 * the collection is a new one, the InitData list passed in is left unchanged.
 */
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using GarreZa.Driver.DriverEditor.Model;

namespace GarreZa.Driver.DriverEditor.ViewModel
{
    /// <summary>
    /// The view model for driver management.
    /// </summary>
    /// <seealso cref="ViewModelInitDataBase{T}" />
    internal class FunctionManagementViewModel : ViewModelInitDataBase<List<DriverTemplateTableEntry>>
    {
        [NotifyAttribute]
        public ObservableCollection<DriverTemplateTableEntry> DriverTemplates
        {
            get => _driverTemplates;
            set
            {
                // Compares by reference, so assigning an equal but different collection still
                // raises the change notification.
                if (value != _driverTemplates)
                {
                    _driverTemplates = value;
                    OnPropertyChanged(nameof(DriverTemplates));
                }
            }
        }

        private ObservableCollection<DriverTemplateTableEntry> _driverTemplates;

        [NotifyAttribute]
        public DriverTemplateTableEntry SelectedDriverTemplate
        {
            get => _selectedDriverTemplate;
            set
            {
                if (value != _selectedDriverTemplate)
                {
                    _selectedDriverTemplate = value;
                    OnPropertyChanged(nameof(SelectedDriverTemplate));
                }
            }
        }

        private DriverTemplateTableEntry _selectedDriverTemplate;

        #region ViewModel Base Logic

        /// <inheritdoc/>
        public override void Dispose()
        {
        }

        /// <inheritdoc/>
        public override void Initialize()
        {
        }

        /// <inheritdoc/>
        /// <returns> Task. </returns>
        public override Task InitializeAsync()
        {
            // Copies the references from the InitData list into a new collection. The entries are
            // shared, but removing an entry from one collection does not remove it from the other.
            DriverTemplates = new ObservableCollection<DriverTemplateTableEntry>(InitData);

            // With an empty list, SelectedDriverTemplate keeps its previous value, which is null
            // on first use.
            if (DriverTemplates.Count > 0)
                SelectedDriverTemplate = DriverTemplates[0];

            return Task.CompletedTask;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removing an entry that is not in the collection does nothing. Removing the selected
        /// entry does not change SelectedDriverTemplate.
        /// </summary>
        internal void Delete(DriverTemplateTableEntry tableEntry)
        {
            DriverTemplates.Remove(tableEntry);
        }
        #endregion
    }
}
