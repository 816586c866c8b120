/*
 * Lists sources of a reputation change. Other is the first member, with value zero, and so the
 * default.
 */
namespace Rendania.Services{
  public enum ReputationChangeSource {
    Other,
    Order,
    Resolve
  }
}
