/*
 * Returns a KinesisSender unless this is an internal debug build without forceActive, which gets a
 * DebugSender instead.
 */
using Rendania.Model.Configs;

namespace Rendania.Services.Analytics
{
  public static class AnalyticsSenderFactory
  {
    public static IAnalyticsSender CreateSender( BuildData build, AnalyticsConfig config )
    {
      if ( !build.InternalDebug || config.forceActive )
      {
        return new KinesisSender();
      }

      return new DebugSender( config.logEvents );
    }
  }
}
