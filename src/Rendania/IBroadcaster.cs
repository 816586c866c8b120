/*
 * Contract with two members, Focus and Dismiss, both returning nothing.
 */
namespace Rendania
{
  public interface IBroadcaster
  {
    void Focus();
    void Dismiss();
  }
}
