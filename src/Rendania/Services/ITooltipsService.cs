/*
 * Declares a generic registry where tooltips are registered, unregistered and fetched, with Get
 * selecting purely by type parameter T.
 */
namespace Rendania.Services {
public interface ITooltipsService : IService {

  void Register<T>(T tooltip);
  void Unregister<T>(T tooltip);
  T Get<T>();


}
}
