using System.Collections.Generic;
using Rendania.View.UI;

namespace Rendania.Services {
// The screen space of the HUD: a view that asks for a part of the screen hides the views that hold it (a view over
// the full screen shares it with no other).
public class HUDService : GameService, IHUDService {

  private readonly Dictionary<HUDPart, IHUDView> views = new Dictionary<HUDPart, IHUDView>();

  public void RequestSpace(HUDPart part, IHUDView view) {
    foreach (var taken in new List<HUDPart>(views.Keys)) {
      // A view never hides itself. A part it already holds that overlaps the new one stays held as
      // well.
      if (!Overlap(part, taken) || views[taken] == view)
        continue;

      var other = views[taken];
      views.Remove(taken);
      other.Hide();
    }

    views[part] = view;
  }

  public void ReleaseSpace(HUDPart part, IHUDView view) {
    // Only the current holder frees a part, so a displaced view cannot release the space of the
    // view that took it.
    if (views.TryGetValue(part, out var holder) && holder == view)
      views.Remove(part);
  }

  private static bool Overlap(HUDPart a, HUDPart b) => a == b || a == HUDPart.Full || b == HUDPart.Full;

}
}
