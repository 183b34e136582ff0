/*
 * Locates a project by joining the target info's Path and ProjectName with a slash. It then either
 * returns the command that runs that path or starts the Blazor app there directly.
 */
using GarreZa.Hmi.Factories;
using GarreZa.Hmi.Util;

namespace GarreZa.Hmi.Model;

internal class HmiBlazorExecutor : IHmiExecutor
{
  private HmiTargetInfo _info;

  public HmiBlazorExecutor(HmiTargetInfo info)
  {
    _info = info;
  }

  public Commando GetRunCommand()
  {
    return CommandFactory.GetDotnetRunCommand(_info.Path + "/" + _info.ProjectName);
  }

  public void Run()
  {
    GenerationProjectUtil.RunBlazorApp(_info.Path + "/" + _info.ProjectName);
  }
}
