/*
 * A concrete class, not an interface, holding no state; its constructor does nothing.
 */
namespace GarreZa.Hmi.Model
{
  public class IPublishDestination
  {
    #region Construction

    public IPublishDestination()
    {
    }

    #endregion
  }
}
