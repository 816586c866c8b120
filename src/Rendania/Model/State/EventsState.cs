/*
 * A state class that has no fields or members.
 */
namespace Rendania.Model.State
{
    public class EventsState
    {
    }
}
