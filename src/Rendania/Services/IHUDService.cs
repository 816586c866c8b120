/*
 * Pairs RequestSpace and ReleaseSpace, which take the same HUDPart and view arguments.
 */
namespace Rendania.Services {
public interface IHUDService : IService {
  void RequestSpace(View.UI.HUDPart part, View.UI.IHUDView view);
  void ReleaseSpace(View.UI.HUDPart part, View.UI.IHUDView view);
}
}
