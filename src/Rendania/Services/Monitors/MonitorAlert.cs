using UnityEngine;

namespace Rendania.Services.Monitors {
// An alert raised by a monitor; the player can dismiss it.
public class MonitorAlert {
  public string content;
  public string description;
  public Sprite icon;
  /// <summary>
  /// The unscaled time at which the alert was made.
  /// </summary>
  public float showTime;
  /// <summary>
  /// A dismissed alert stays in the list until its monitor resolves.
  /// </summary>
  public bool dismissed;
}
}
