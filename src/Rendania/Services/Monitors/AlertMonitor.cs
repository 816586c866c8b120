using System;

namespace Rendania.Services.Monitors {
// One watched condition of the settlement. Its alert shows once the condition has held for the delay (in game time)
// and goes once the resolving condition holds (by default: once the condition no longer holds).
public class AlertMonitor {
  private readonly Func<bool> shouldAlert;
  private readonly Func<bool> shouldResolve;
  private readonly Func<MonitorAlert> createAlert;
  private readonly float delay;
  /// <summary>
  /// A negative value means the condition is not being timed. It holds the game time at which the
  /// condition was first seen holding.
  /// </summary>
  private float since = -1f;

  public MonitorAlert Alert { get; private set; }

  public AlertMonitor(Func<bool> shouldAlert, Func<MonitorAlert> createAlert, float delay, Func<bool> shouldResolve) {
    this.shouldAlert = shouldAlert;
    this.createAlert = createAlert;
    this.delay = delay;
    // By default the alert goes on the first update where the condition fails. The delay applies
    // only to showing the alert.
    this.shouldResolve = shouldResolve ?? (() => !shouldAlert());
  }

  // true when the alert came or went
  public bool Update(float time) {
    // While an alert is shown, only the resolving condition is checked. The alerting condition is
    // not looked at again until the alert has gone.
    if (Alert != null) {
      if (!shouldResolve())
        return false;

      Alert = null;
      since = -1f;
      return true;
    }

    if (!shouldAlert()) {
      since = -1f;
      return false;
    }

    // Timing starts at the first update that sees the condition. For example, with the condition
    // first seen at 10 and a delay of 5, the alert comes at the first update at or after 15.
    if (since < 0f)
      since = time;
    if (time - since < delay)
      return false;

    Alert = createAlert();
    return true;
  }
}
}
