/*
 * Keeps the editable user list of one HMI info record. InitializeAsync loads the record by id,
 * maps it to an entry and fills Users, seeding it with the well-known default users when the
 * record has none. Add, Delete and SelectedUser change that collection in memory only. Save later
 * reloads the record by the stored id and writes the whole current list back as its users.
 */
using Bridelor.Project.Model.Ids;
using GarreZa.Features.Hmi.Common.Model;
using GarreZa.Features.Hmi.Common.Model.Mapper;
using GarreZa.Features.Hmi.Users.Model;
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using GarreZa.Project.Model.Services;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GarreZa.Shell.View.Service;
using Telerik.Windows.Controls;

namespace GarreZa.Features.Hmi.Users.ViewModel
{
    internal class UserManagementViewModel : ViewModelInitDataBase<HmiInfoId>
    {
        private readonly IHmiInfoService _hmiInfoService;
        private readonly IShellUiService _shellUiService;
        /// <summary>
        /// Set from InitData in InitializeAsync and reused by Save, so Save requires initialization
        /// to have run first.
        /// </summary>
        private HmiInfoId _id;

        [Notify]
        public HmiUserEntry SelectedUser { get; set; }

        public ObservableCollection<HmiUserEntry> Users
        {
            get => field;

            set
            {
                if (Equals(field, value)) 
                    return;
                field = value;
                OnPropertyChanged();
            }
        } = [];

        public UserManagementViewModel(IHmiInfoService hmiInfoService, IShellUiService shellUiService)
        {
            _hmiInfoService = hmiInfoService;
            _shellUiService = shellUiService;
        }

        public override void Dispose()
        {

        }

        public override void Initialize()
        {

        }

        public override async Task InitializeAsync()
        {
            _id = InitData;
            var dto = await _hmiInfoService.Get(_id);
            var entry = HmiEntryMapper.Map(dto);

            if (!entry.Users.Any())
            {
                // When there are no stored users the defaults go in first, and the following
                // AddRange then adds nothing because the record's list is empty.
                Users.AddRange(WellKnownUsers.DefaultUsers);
            }
            Users.AddRange(entry.Users);
        }

        internal async Task Save()
        { 
            var dto = await _hmiInfoService.Get(_id);
            var usersDtos = new System.Collections.Generic.List<Bridelor.Project.Model.Dto.HmiUserDto>();

            foreach (var hmiUserEntry in Users)
            {
                usersDtos.Add(HmiEntryMapper.Map(hmiUserEntry));
            }

            // This is a copy of the freshly loaded record with only Users replaced, so other
            // fields keep their stored values. Removed users disappear because the list is rebuilt
            // completely from the collection.
            var dtoForUpdate = dto with { Users = usersDtos };
            await _hmiInfoService.Update(dtoForUpdate);
        }

        internal void Delete()
        {
            if (SelectedUser != null)
            {
                // The admin user, matched by id, is refused with a warning and stays in the list.
                if (SelectedUser.Id.Equals(WellKnownUsers.AdminUserId))
                {
                    _shellUiService.InformUserForWarning(HmiResource.UserManagementViewModel_CantDeleteAdminUser);
                    return;
                }

                Users.Remove(SelectedUser);
            }
        }

        public void Add()
        {
            var newUserId = new HmiUserId(System.Guid.NewGuid());
            var newUser = new HmiUserEntry()
            {
                Id = newUserId,
                Name = $"User_{newUserId}",
                FirstName = string.Empty,
                LastName = string.Empty,
                Description = string.Empty,
                Username = "new_user_" + newUserId.ToString().Substring(1,4),
                Password = string.Empty,
                Permissions = []
            };

            Users.Add(newUser);
            // Selecting the new entry lets the view show its details right away.
            SelectedUser = newUser;
        }
    }
}
