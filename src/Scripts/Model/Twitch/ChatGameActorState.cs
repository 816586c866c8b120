namespace Rendania.Model.Twitch
{
    // A chatter taking part in the Twitch chat game.
    public class ChatGameActorState
    {
    }
}
