/*
 * Keeps the old and new function template handed in as init data, and holds three string
 * collections for added, modified and deleted entries. InitializeAsync copies both templates into
 * fields, while Initialize and Dispose are empty.
 */
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace GarreZa.Function.Library.ViewModel
{
    internal class FunctionTemplateCompareViewModel : ViewModelInitDataBase<(FunctionTemplateDto oldTemplate, FunctionTemplateDto newTemplate)>
    {
        private FunctionTemplateDto _oldTemplate;
        private FunctionTemplateDto _newTemplate;

        private ObservableCollection<string> _added = new();
        private ObservableCollection<string> Added
        {
            get => _added;

            set
            {
                // ObservableCollection does not override Equals, so this compares references:
                // reassigning the same instance raises no notification, but a new instance with
                // equal contents does.
                if (Equals(_added, value)) return;
                _added = value;
                OnPropertyChanged(nameof(Added));
            }
        }

        /// <summary>
        /// Uses the same change-notification pattern as Added.
        /// </summary>
        private ObservableCollection<string> _modified = new();
        private ObservableCollection<string> Modified
        {
            get => _modified;

            set
            {
                if (Equals(_modified, value)) return;
                _modified = value;
                OnPropertyChanged(nameof(Modified));
            }
        }

        /// <summary>
        /// Uses the same change-notification pattern as Added.
        /// </summary>
        private ObservableCollection<string> _deleted = new();
        private ObservableCollection<string> Deleted
        {
            get => _deleted;

            set
            {
                if (Equals(_deleted, value)) return;
                _deleted = value;
                OnPropertyChanged(nameof(Deleted));
            }
        }

        public override void Dispose()
        {
        }

        public override void Initialize()
        {
        }

        public override Task InitializeAsync()
        {
            _oldTemplate = InitData.oldTemplate;
            _newTemplate = InitData.newTemplate;
            return Task.CompletedTask;
        }
    }
}
