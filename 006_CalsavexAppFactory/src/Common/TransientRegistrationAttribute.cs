namespace Calsavex.AppFactory.Common
{
  /// <summary>
  /// Names the service interface a class provides, created anew for each resolve. A marker read by
  /// no scan: registrations are made by the _Registrations classes.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class TransientRegistrationAttribute : Attribute
  {
    public TransientRegistrationAttribute(Type serviceInterface)
    {
      ServiceInterface = serviceInterface;
    }

    public Type ServiceInterface { get; }
  }
}
