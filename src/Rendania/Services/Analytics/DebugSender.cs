/*
 * Implements the analytics sender by writing events to the log, tagged [ANL], when logEvents is
 * set and dropping them otherwise; flush and dispose do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rendania.Services.Analytics
{
  public class DebugSender : IAnalyticsSender, IDisposable
  {
    readonly bool logEvents;

    public DebugSender( bool logEvents )
    {
      this.logEvents = logEvents;
    }

    public void SendEvent( string eventName )
    {
      if ( logEvents )
      {
        Log.Info( "[ANL] " + eventName );
      }
    }

    public void SendEvent( string eventName, string paramName, object paramValue )
    {
      SendEvent( eventName, new Dictionary<string, object>() { { paramName, paramValue } } );
    }

    /// <summary>
    /// Builds a dictionary and forwards like the overload above; equal parameter names make the
    /// collection initializer throw, even when logging is off.
    /// </summary>
    public void SendEvent( string eventName, string paramName1, object paramValue1, string paramName2,
      object paramValue2 )
    {
      SendEvent( eventName,
        new Dictionary<string, object>()
        {
          { paramName1, paramValue1 },
          { paramName2, paramValue2 },
        } );
    }

    public void SendEvent( string eventName, Dictionary<string, object> parameters )
    {
      if ( logEvents )
      {
        // Joining a dictionary prints each pair as [key, value], one per line.
        Log.Info( "[ANL] " + eventName + " " + string.Join( Environment.NewLine, parameters ) );
      }
    }

    public void ForceFlush()
    {
    }

    public void Dispose()
    {
    }
  }
}
