/*
 * Every target info, whatever its Type, gets an HmiBlazorExecutor.
 */
namespace GarreZa.Hmi.Model
{
  public static class HmiExecutorFactory
  {
    public static IHmiExecutor GetHmiExecutor(HmiTargetInfo info)
    {
      return new HmiBlazorExecutor(info);
    }
  }
}
