namespace Calsavex.AppFactory
{
  /// <summary>
  /// Marks a service shared by the application's parts; registrations must name one of the marker
  /// interfaces (see AppServices.AssertService).
  /// </summary>
  public interface ISharedService
  { }

  /// <summary>
  /// Marks a core (infrastructure) service.
  /// </summary>
  public interface ICoreService
  { }

  /// <summary>
  /// Marks a UI controller service.
  /// </summary>
  public interface IUIController
  { }
}
