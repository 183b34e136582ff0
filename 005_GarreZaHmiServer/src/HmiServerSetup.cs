/*
 * AddHmiServer only registers services, and StartHmi must then be called on the built provider to
 * create the user tables, initialise the singletons and start recording. Configuration is read
 * once at registration, where the data folder is also created. Singletons hold the project,
 * polling, history and connection state shared by everyone, while alarms, caching, authentication,
 * dialogs and notifications are scoped and exist once per scope.
 */
using Calsavex.Shared.Types.IssueHandling;
using GarreZa.Hmi.Plugin.Model.User;
using GarreZa.Hmi.Plugin.Services;
using GarreZa.Hmi.Server.Alarms.Service;
using GarreZa.Hmi.Server.Db.Authentication;
using GarreZa.Hmi.Server.Db.Authentication.Service;
using GarreZa.Hmi.Server.Db.Context;
using GarreZa.Hmi.Server.Languages.Models;
using GarreZa.Hmi.Server.ProcessValue;
using GarreZa.Hmi.Server.ProcessValue.Model;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.Service;
using GarreZa.Hmi.Server.Shared.Service;
using GarreZa.Hmi.Server.VelreNia.Authentication.Service;
using GarreZa.Hmi.Server.VelreNia.Connection.Service;
using GarreZa.Hmi.Server.VelreNia.Dialog.Service;
using GarreZa.Hmi.Server.VelreNia.Notification.Service;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Radzen;

namespace GarreZa.Hmi.Server
{
    /// <summary>
    /// The HMI's services and its start: the project from the ProjectData folder, the connection it
    /// chooses, the users and the history in SQLite files of the data folder.
    /// Settings: DataFolder (default %AppData%/VelreNia/GarreZa.Hmi.Server) and ProjectDataFolder
    /// (default ProjectData under the content root).
    /// </summary>
    public static class HmiServerSetup
    {
        public static IServiceCollection AddHmiServer(this IServiceCollection services, IConfiguration configuration, string contentRootPath)
        {
            var dataFolder = configuration["DataFolder"] ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VelreNia", "GarreZa.Hmi.Server");
            var projectDataFolder = configuration["ProjectDataFolder"] ?? Path.Combine(contentRootPath, "ProjectData");
            // SQLite does not create missing folders, so the folder must exist before users.db and
            // history.db are opened.
            Directory.CreateDirectory(dataFolder);

            services.AddLocalization();
            services.AddRadzenComponents();

            services.AddDbContext<HmiIdentityDbContext>(options => options.UseSqlite($"Data Source={Path.Combine(dataFolder, "users.db")}"));
            services.AddIdentity<ApplicationUser, IdentityRole>().AddEntityFrameworkStores<HmiIdentityDbContext>();
            services.ConfigureApplicationCookie(options =>
            {
                // Instead of redirecting to a login page, a request without a valid cookie gets
                // 401 and one lacking a required claim gets 403.
                options.Events.OnRedirectToLogin = context => { context.Response.StatusCode = StatusCodes.Status401Unauthorized; return Task.CompletedTask; };
                options.Events.OnRedirectToAccessDenied = context => { context.Response.StatusCode = StatusCodes.Status403Forbidden; return Task.CompletedTask; };
            });
            services.AddAuthorization(options =>
            {
                // Every public field of WellKnownPolicies is read as a static string; the policy
                // for a name requires a Permission claim whose value comes from the same
                // ToClaimValue that the authentication service uses, so a stored permission
                // satisfies the policy with the same key.
                foreach (var policy in typeof(WellKnownPolicies).GetFields().Select(field => (string)field.GetValue(null)!))
                {
                    options.AddPolicy(policy, p => p.RequireClaim(WellKnownPermissions.ClaimType, WellKnownPermissions.ToClaimValue(policy)));
                }
            });

            services.AddSingleton<IProcessValuePollingService, ProcessValuePollingService>();
            services.AddSingleton<IProcessValueDbContext>(_ => new ProcessValueDbContext(Path.Combine(dataFolder, "history.db")));
            // The collector is registered once as its concrete type and the interface forwards to
            // it, so both resolve to the same instance.
            services.AddSingleton<HistoryProcessValueCollector>();
            services.AddSingleton<IHistoryProcessValueCollector>(sp => sp.GetRequiredService<HistoryProcessValueCollector>());
            services.AddSingleton<IHistoryProcessValueService, HistoryProcessValueService>();
            // A factory is needed because ProjectService takes the project folder path along with
            // its services.
            services.AddSingleton<IProjectService>(sp => new ProjectService(projectDataFolder,
                sp.GetRequiredService<IHistoryProcessValueService>(), sp.GetRequiredService<IProcessValuePollingService>()));
            services.AddSingleton<IHmiWatchdog, HmiWatchdog>();
            services.AddSingleton<IConnectionService, ConnectionService>();
            services.AddSingleton<IHmiLanguageService, HmiLanguageService>();
            services.AddSingleton<IDiagnoseService, DiagnoseService>();
            services.AddSingleton<IOperationResultIssuesService, OperationResultIssuesService>();

            services.AddScoped<IAlarmService, AlarmService>();
            services.AddScoped<ICachingService, CachingService>();
            services.AddScoped<IAuthenticationStateService, AuthenticationStateService>();
            services.AddScoped<IBridelorAuthenticationService, BridelorAuthenticationService>();
            services.AddScoped<IFileDownloadService, FileDownloadService>();
            services.AddScoped<IRegistrationService, RegistrationService>();
            services.AddScoped<IDialogService, RadzenDialogServiceImplementation>();
            services.AddScoped<INotificationImplementation, RadzenNotificationImplementation>();
            services.AddScoped<INotificationService, HmiNotificationService>();
            services.AddScoped<IProgressService, ProgressService>();
            return services;
        }

        /// <summary>
        /// Creates the user tables, sets the project's languages, connects as the HMI settings say,
        /// starts the watchdog and records every number and boolean of the project at the update rate.
        /// </summary>
        public static void StartHmi(this IServiceProvider services)
        {
            using (var scope = services.CreateScope())
            {
                // The identity context is scoped, so it is taken from a short-lived scope and
                // disposed with it; EnsureCreated builds the schema only when the database does
                // not exist yet.
                scope.ServiceProvider.GetRequiredService<HmiIdentityDbContext>().Database.EnsureCreated();
            }

            var project = services.GetRequiredService<IProjectService>();
            var languageService = services.GetRequiredService<IHmiLanguageService>();
            // The supported languages and the default language both come from the project's LCID
            // codes.
            languageService.Init(project.GetLanguageLcidCodes().Select(HmiLanguage.FromCode).ToList(), HmiLanguage.FromCode(project.GetDefaultLanguageLcidCode()));
            languageService.SetStartup();

            var settings = project.GetHmiSettings();
            services.GetRequiredService<IProcessValuePollingService>().Init(HmiConnectionSettings.From(settings));
            services.GetRequiredService<IHmiWatchdog>().Init();
            // The issues service is initialised with the Warning, Error and Fatal severities.
            services.GetRequiredService<IOperationResultIssuesService>().Init([Severity.Warning, Severity.Error, Severity.Fatal]);

            // Enum.GetValues returns the members sorted by value, so this picks the smallest rate
            // whose value is at least UpdateRate: a setting between two members' values takes the
            // larger one, and a setting above every member falls back to Ms64000.
            var rate = Enum.GetValues<HistoryValueCollectionRate>().FirstOrDefault(r => (int)r >= settings.UpdateRate, HistoryValueCollectionRate.Ms64000);
            // Only bool and primitive types except char are recorded, so strings, enums and
            // decimal are left out.
            var recorded = project.GetAllProcessValueInfos().Where(info => info.DataType == typeof(bool) || (info.DataType.IsPrimitive && info.DataType != typeof(char))).ToList();
            // All recorded values form a single group with id 1 that is collected at the chosen
            // rate.
            services.GetRequiredService<IHistoryProcessValueCollector>().Start([new HistoryValueGroupSettings(1, rate, recorded)]);
        }
    }
}
