/*
 * Holds one HMI user: a new id, the given name, and personal and login fields that all start as
 * empty strings, plus a list of permission ids.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto
{
    public sealed record HmiUserDto : IStorageDto
    {
        IGuidBasedId IDto.Id => Id;

        /// <summary>
        /// Only Name comes from the argument. Username is a separate field and starts empty.
        /// </summary>
        public HmiUserDto(string name)
        {
            Id   = new HmiUserId(Guid.NewGuid());
            Name = name;

            Description = string.Empty;
            FirstName   = string.Empty;
            LastName    = string.Empty;
            Username    = string.Empty;
            Password    = string.Empty;

            // A new user has no permissions. The list is exposed read-only, so entries are set by
            // replacing the whole list through init or a with-expression.
            Permissions = new List<UserPermissionId>();
        }

        public HmiUserId Id { get; init; }

        public string Name { get; init; }

        public string Description { get; init; }

        public string FirstName { get; init; }

        public string LastName { get; init; }

        public string Username { get; init; }

        public string Password { get; init; }

        public IReadOnlyList<UserPermissionId> Permissions { get; init; }
    }
}
