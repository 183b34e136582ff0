/*
 * Lookups go through UserManager by user name and answer in three shapes: Exists gives a bool,
 * GetByName throws KeyNotFoundException for an unknown name, and Find and Delete give an empty
 * Maybe. Register, Update, Login and Logout take the request's HttpContext, but only Login and
 * Logout use it, handing it to the SignInManager before signing in or out. Register and Update
 * both turn the request's permissions into claims through ToClaims.
 */
using System.Security.Claims;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Hmi.Plugin.Model.RestApi;
using GarreZa.Hmi.Plugin.Model.User;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace GarreZa.Hmi.Server.Db.Authentication.Service
{
    /// <summary>
    /// User management on ASP.NET Core Identity. A permission is stored as a claim of type
    /// "Permission" with the value "Permission.{key}". Login signs the user in with the Identity
    /// cookie and answers the user name; a refused login, registration or update answers an empty
    /// string.
    /// </summary>
    public class BridelorAuthenticationService : IBridelorAuthenticationService
    {
        private readonly UserManager<ApplicationUser> _userManager;
        private readonly SignInManager<ApplicationUser> _signInManager;

        public BridelorAuthenticationService(UserManager<ApplicationUser> userManager, SignInManager<ApplicationUser> signInManager)
        {
            _userManager = userManager;
            _signInManager = signInManager;
        }

        public Task<List<ApplicationUser>> GetAll() => _userManager.Users.ToListAsync();

        public async Task<bool> Exists(string username) => await _userManager.FindByNameAsync(username) is not null;

        public async Task<ApplicationUser> GetByName(string username) =>
            await _userManager.FindByNameAsync(username) ?? throw new KeyNotFoundException($"User '{username}' does not exist.");

        public async Task<Maybe<ApplicationUser>> Find(string username) =>
            await _userManager.FindByNameAsync(username) is { } user ? Maybe.From(user) : Maybe.Nothing<ApplicationUser>();

        /// <summary>
        /// An unknown name gives Nothing; otherwise the Maybe holds the IdentityResult of the
        /// delete, which can itself report failure.
        /// </summary>
        public async Task<Maybe<IdentityResult>> Delete(string username) =>
            await _userManager.FindByNameAsync(username) is { } user ? Maybe.From(await _userManager.DeleteAsync(user)) : Maybe.Nothing<IdentityResult>();

        /// <summary>
        /// The new name and email are saved before the password and claims are touched, so a later
        /// failed step returns an empty string with the rename already stored.
        /// </summary>
        public async Task<string> Update(UpdateRequest request, HttpContext context)
        {
            var user = await _userManager.FindByNameAsync(request.OldUsername);
            if (user is null)
            {
                return string.Empty;
            }

            user.UserName = request.NewUsername;
            user.Email = request.Email;
            if (!(await _userManager.UpdateAsync(user)).Succeeded)
            {
                return string.Empty;
            }

            // A null or empty Password keeps the current one; otherwise the old password is
            // removed first, because AddPasswordAsync refuses a user who already has one.
            if (!string.IsNullOrEmpty(request.Password))
            {
                await _userManager.RemovePasswordAsync(user);
                if (!(await _userManager.AddPasswordAsync(user, request.Password)).Succeeded)
                {
                    return string.Empty;
                }
            }

            // All current claims are removed, not only those of type Permission, and the request's
            // permissions are added in their place; a null permission list leaves the user with no
            // claims.
            await _userManager.RemoveClaimsAsync(user, await _userManager.GetClaimsAsync(user));
            await _userManager.AddClaimsAsync(user, ToClaims(request.Permissions));
            return user.UserName;
        }

        public async Task<string> Logout(string username, HttpContext context)
        {
            // The SignInManager needs this request's context so the cookie is removed from this
            // response.
            _signInManager.Context = context;
            await _signInManager.SignOutAsync();
            return username;
        }

        public async Task<string> Register(RegisterRequest request, HttpContext context)
        {
            // CreateAsync checks the password and name rules; the permission claims are added only
            // once the user exists.
            var user = new ApplicationUser { UserName = request.Username, Email = request.Email };
            if (!(await _userManager.CreateAsync(user, request.Password)).Succeeded)
            {
                return string.Empty;
            }

            await _userManager.AddClaimsAsync(user, ToClaims(request.Permissions));
            return request.Username;
        }

        public async Task<string> Login(LoginRequest request, HttpContext context)
        {
            _signInManager.Context = context;
            // The two false arguments make the cookie non-persistent and keep failed attempts from
            // counting toward lockout.
            var result = await _signInManager.PasswordSignInAsync(request.Username, request.Password, false, false);
            return result.Succeeded ? request.Username : string.Empty;
        }

        public Task<IList<Claim>> GetClaims(ApplicationUser user) => _userManager.GetClaimsAsync(user);

        /// <summary>
        /// A permission with PolicyKey "SystemManage" becomes a claim of type
        /// WellKnownPermissions.ClaimType whose value is built by ToClaimValue from that key.
        /// </summary>
        private static IEnumerable<Claim> ToClaims(IEnumerable<UserPermission>? permissions) =>
            (permissions ?? []).Select(p => new Claim(WellKnownPermissions.ClaimType, WellKnownPermissions.ToClaimValue(p.PolicyKey)));
    }
}
