/*
 * Holds one connection's settings: its type plus an address and a port, both kept as nullable
 * strings.
 */
namespace GarreZa.Hmi.Model
{
  public class HmiAdsConnection : IHmiConnection
  {
    #region Properties

    public HmiConnectionType Type { get; set; }
    public string? AmsAdress { get; set; }
    public string? AdsPort { get; set; }

    #endregion
  }
}
