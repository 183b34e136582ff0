using GarreZa.Hmi.Server;

// The folder the diagnose page packs the newest log files from.
Calsavex.Logging.Log.LogFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VelreNia", "Logging");
Directory.CreateDirectory(Calsavex.Logging.Log.LogFolderPath);
Calsavex.Logging.Log.Create<HostPage>().Info("HMI server starting.");

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddControllers();
builder.Services.AddHmiServer(builder.Configuration, builder.Environment.ContentRootPath);

var app = builder.Build();
app.Services.StartHmi();

app.UseStaticFiles();
app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();
app.MapControllers();
app.MapRazorComponents<HostPage>().AddInteractiveServerRenderMode();
app.Run();

/// <summary>The program's entry class, visible to the test host.</summary>
public partial class Program
{
}
