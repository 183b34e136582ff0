/*
 * User account contract over ApplicationUser: listing, existence checks, lookup by name, deletion,
 * and updating, registering, logging in and out against the current HttpContext, plus reading a
 * user's claims.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization.Infrastructure;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using GarreZa.Hmi.Plugin.Model.RestApi;
using GarreZa.Hmi.Server.Db.Context;
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Hmi.Server.Db.Authentication.Service
{
	public interface IBridelorAuthenticationService
	{
		Task<List<ApplicationUser>> GetAll();
		Task<bool> Exists(string username);
		Task<ApplicationUser> GetByName(string username);
		/// <summary>
		/// Unlike GetByName, which returns the user directly, Find wraps its result in Maybe.
		/// </summary>
		Task<Maybe<ApplicationUser>> Find(string username);
		Task<Maybe<IdentityResult>> Delete(string username);
		/// <summary>
		/// Update, Logout, Register and Login all get the HttpContext of the request and each
		/// returns a string result.
		/// </summary>
		Task<string> Update(UpdateRequest request, HttpContext context);
		Task<string> Logout(string username, HttpContext context);
		Task<string> Register(RegisterRequest request, HttpContext context);
		Task<string> Login(LoginRequest request, HttpContext context);
		Task<IList<Claim>> GetClaims(ApplicationUser user);
	}
}
