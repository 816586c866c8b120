/*
 * Base for the analytics event groups. Its overloads pass each event unchanged to the sender given
 * at construction, so every group built on the same sender shares that sender's batching and
 * delivery.
 */
using System.Collections.Generic;

namespace Rendania.Services.Analytics
{
  public class BaseAnalytics : Serviceable
  {
    protected readonly IAnalyticsSender sender;

    protected BaseAnalytics( IAnalyticsSender sender )
    {
      this.sender = sender;
    }

    protected void SendEvent( string eventName )
    {
      sender.SendEvent( eventName );
    }

    protected void SendEvent( string eventName, string paramName, object paramValue )
    {
      sender.SendEvent( eventName, paramName, paramValue );
    }

    protected void SendEvent( string eventName, Dictionary<string, object> parameters )
    {
      sender.SendEvent( eventName, parameters );
    }
  }
}
