/*
 * Backs the details pane for one parameter, offering lists of button modes, parameter types and
 * PLC data types, and a group selector filled from the group info service. InitializeAsync takes
 * the group collection id, the parameter and the full parameter list from the init data, loads the
 * groups and preselects the parameter's group. A changed selection writes the group id into the
 * parameter and raises GroupChanged. The group list is rebuilt when the service reports an update
 * to this collection or the add-group dialog closes. Dispose drops the service subscription and
 * the selector handlers.
 */
using System;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Calsavex.PlcOpen.Types;
using GarreZa.Features.Group.View;
using GarreZa.Features.Parameters.Common.Model;
using GarreZa.Property.Model;
using GarreZa.Windows;
using Calsavex.Aspects;
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using GarreZa.Features.Group;

namespace GarreZa.Features.Parameters.ViewModel
{
    /// <summary>
    /// The init tuple holds the group collection id, the parameter being edited and the full
    /// parameter collection; InitializeAsync reads them both by name and by position.
    /// </summary>
    internal class ParameterDetailsViewModel : ViewModelInitDataBase<(GroupInfoCollectionId groupInfoCollectionId, ParameterTableEntry parameter, ObservableCollection<ParameterTableEntry> Parameters)>
    {
        private readonly IGroupInfoService _groupInfoService;

        /// <summary>
        /// Raised after the selector has written a new group id into Parameter, with that parameter
        /// as the argument.
        /// </summary>
        public EventHandler<ParameterTableEntry>? GroupChanged;

        private ParameterTableEntry _parameter;
        private GroupInfoCollectionId _groupInfoCollectionId;
        private IEnumerable<ButtonMode> _buttonModes = Enum.GetValues(typeof(ButtonMode)).Cast<ButtonMode>();
        
        /// <summary>
        /// None is left out so it cannot be picked as a type.
        /// </summary>
        private IEnumerable<ParameterType> _parameterTypes = Enum.GetValues(typeof(ParameterType))
            .Cast<ParameterType>()
            .Where(x => x != ParameterType.None);

        /// <summary>
        /// UNKNOWN is left out of the PLC data types offered for selection.
        /// </summary>
        private IEnumerable<PlcOpenSimpleDataTypes> _plcDataTypes = Enum.GetValues(
                typeof(PlcOpenSimpleDataTypes))
            .Cast<PlcOpenSimpleDataTypes>()
            .Where(x => x != PlcOpenSimpleDataTypes.UNKNOWN);

        private ButtonSelectionSet<GroupInfoId> _group = new ();
        private List<IDisposable> _subscriptions = new ();
        private ObservableCollection<ParameterTableEntry> _parameters = new ();
        /// <summary>
        /// Lets only one group refresh run at a time; see RefreshGroupItemsAsync.
        /// </summary>
        private readonly SemaphoreSlim _refreshLock = new SemaphoreSlim(1, 1);

        public ParameterDetailsViewModel(IGroupInfoService groupInfoService)
        {
            _groupInfoService = groupInfoService;
            Subscribe();
        }

        private void Subscribe()
        {
            // Only one stream is observed: group collection updates from the service, filtered in
            // ReloadGroups.
            _subscriptions = new List<IDisposable>
            {
                _groupInfoService.ItemUpdated.Subscribe(ReloadGroups),
            };
        }

        private void ReloadGroups(GroupInfoCollectionDto dto)
        {
            // Updates for other group collections are ignored; before InitializeAsync runs,
            // _groupInfoCollectionId still holds its default value.
            if (!dto.Id.Equals(_groupInfoCollectionId)) return;
            RefreshGroupItems();
        }

        public override void Dispose()
        {
            Unsubscribe();
        }
        
        private void Unsubscribe()
        {
            foreach (var subscription in _subscriptions) {
                // Null entries are skipped; the selector handlers are removed too, so the selector
                // no longer calls into this instance.
                subscription?.Dispose();
            }
            this.Group.SelectedItemChanged -= Group_SelectedItemChanged;
            Group.ButtonClickExecution -= OpenAddGroupView;
        }

        public override void Initialize()
        {
        }

        public override async Task InitializeAsync()
        {
            _groupInfoCollectionId = InitData.groupInfoCollectionId;
            Parameter = InitData.Item2;
            
            Parameters = InitData.Item3;
            await RefreshGroupItemsAsync();

            // If no loaded entry matches the parameter's group, the first entry is taken, which
            // RefreshGroupItemsCoreAsync always makes "None". The handler is detached around the
            // assignment so preselecting neither writes back into Parameter.Group nor raises
            // GroupChanged.
            var matchingItem = Group.Items.FirstOrDefault(x => x.Value.Equals(Parameter.Group));
            Group.SelectedItemChanged -= Group_SelectedItemChanged;
            Group.SelectedItem = matchingItem ?? Group.Items.FirstOrDefault();
            Group.SelectedItemChanged += Group_SelectedItemChanged;
            this.Group.ButtonClickExecution += OpenAddGroupView;
          
        }

        private void Group_SelectedItemChanged(object? sender, SelectionValue<GroupInfoId>? e)
        {
            if (e == null)
            {
                // A cleared selection resets the parameter to the default group id instead of
                // keeping the old one.
                Parameter.Group = default;
            }
            else
            {
                Parameter.Group = e.Value;
            }

            GroupChanged?.Invoke(this, Parameter);
        }


        [Notify]
        public ParameterTableEntry Parameter
        {
            get => _parameter;
            set
            {
                // Reference comparison: assigning the same entry raises no change notification.
                if (value == _parameter) return;
                _parameter = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shows the group dialog modally, reloads the list and returns the entry to select. After
        /// OK, this is the entry for the dialog's selected id, or, when that id is the empty Guid,
        /// the entry whose id is built from the empty Guid. After Cancel or close, it is the entry
        /// matching the selection from before the dialog. Each result is null when no entry
        /// matches.
        /// </summary>
        private SelectionValue<GroupInfoId>? OpenAddGroupView()
        {
            GroupInfoView view = new GroupInfoView(_groupInfoCollectionId, GroupInfoType.Parameter);
            ContainerWindowConfig containerWindowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(string.Format(GroupResource.GrouInfoManagementView_Title, GroupInfoType.Parameter), "");
            ContainerWindow containerWindow = new ContainerWindow(containerWindowConfig, view);
            bool? dialogResult = containerWindow.ShowDialog();
            // The selection is captured before the reload, since the reload clears and refills
            // Group.Items.
            var lastSelectedItem = Group.SelectedItem;
            RefreshGroupItems();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                if (view.SelectedGroupInfoId.Guid != Guid.Empty)
                {
                    return Group.Items.FirstOrDefault(x => x.Value.Equals(view.SelectedGroupInfoId));
                }
                else
                {
                    return Group.Items.FirstOrDefault(x => x.Value.Equals(new GroupInfoId(Guid.Empty)));
                }
            }
            else
            {
                return Group.Items.FirstOrDefault(x => x.Value.Equals(lastSelectedItem?.Value));
            }
        }

        /// <summary>
        /// Async void wrapper so the service callback and the dialog can start a refresh without
        /// awaiting it.
        /// </summary>
        private async void RefreshGroupItems()
        {
            await RefreshGroupItemsAsync();
        }

        private async Task RefreshGroupItemsAsync()
        {
            // Refreshes run one after another, so an update arriving during a refresh neither
            // duplicates the entries nor attaches the handler twice.
            await _refreshLock.WaitAsync();
            try
            {
                await RefreshGroupItemsCoreAsync();
            }
            finally
            {
                _refreshLock.Release();
            }
        }

        private async Task RefreshGroupItemsCoreAsync()
        {
            // The handler is detached while the list is rebuilt, so any selection change from
            // clearing and refilling neither touches Parameter.Group nor raises GroupChanged; it
            // is attached again at the end.
            Group.SelectedItemChanged -= Group_SelectedItemChanged;
            Group.Items.Clear();
            // The "None" entry is always first, which makes it the fallback selection in
            // InitializeAsync.
            Group.Items.Add(new SelectionValue<GroupInfoId>(new GroupInfoId(), "None"));

            var collectionDto = await _groupInfoService.Get(_groupInfoCollectionId);
            // The type filter applies to top-level groups only; subgroups of a kept group are
            // added without checking their type.
            var filteredGroupInfoDtos = collectionDto.GroupInfos
                .Where(i => i.GroupInfoType.Equals(GroupInfoType.Parameter));
            AddGroupInfos(filteredGroupInfoDtos);
            Group.SelectedItemChanged += Group_SelectedItemChanged;
        }

        /// <summary>
        /// Flattens the group tree depth-first, each group before its subgroups: A with subgroup
        /// A1, followed by B, yields None, A, A1, B.
        /// </summary>
        private void AddGroupInfos(IEnumerable<Bridelor.Project.Model.Dto.GroupInfoDto> groupInfos)
        {
            foreach (var groupInfoDto in groupInfos)
            {
                Group.Items.Add(new SelectionValue<GroupInfoId>(new GroupInfoId(groupInfoDto.Id.Guid), groupInfoDto.Name));
                AddGroupInfos(groupInfoDto.SubGroupInfos);
            }
        }


        public IEnumerable<ButtonMode> ButtonModes
        {
            get => _buttonModes;
            set
            {
                // Equals on these sequences compares references, so assigning a new sequence with
                // the same values still raises PropertyChanged; the setters below behave the same
                // way.
                if (Equals(_buttonModes, value))
                {
                    return;
                }

                _buttonModes = value;
                OnPropertyChanged(nameof(ButtonModes));
            }
        }

        public IEnumerable<ParameterType> ParameterTypes
        {
            get => _parameterTypes;
            set
            {
                if (Equals(_parameterTypes, value))
                {
                    return;
                }

                _parameterTypes = value;
                OnPropertyChanged(nameof(ParameterTypes));
            }
        }

        public IEnumerable<PlcOpenSimpleDataTypes> PlcDataTypes
        {
            get => _plcDataTypes;
            set
            {
                if (Equals(_plcDataTypes, value))
                {
                    return;
                }

                _plcDataTypes = value;
                OnPropertyChanged(nameof(PlcDataTypes));
            }
        }

        public ButtonSelectionSet<GroupInfoId> Group
        {
            get => _group;
            set
            {
                if (Equals(_group, value))
                {
                    return;
                }

                _group = value;
                OnPropertyChanged(nameof(Group));
            }
        }

        /// <summary>
        /// Holds the collection the caller passed in, not a copy, so entries added or removed there
        /// show up here as well.
        /// </summary>
        public ObservableCollection<ParameterTableEntry> Parameters
        {
            get => _parameters;
            set
            {
                if (Equals(_parameters, value))
                {
                    return;
                }

                _parameters = value;
                OnPropertyChanged(nameof(Parameters));
            }
        }

    }
}
