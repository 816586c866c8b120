namespace Rendania.Model.Twitch
{
    // A chatter taking part in the Twitch chat game: the faction played, the one effect applied at a time,
    // and when (in ms) the last effect was applied and the chatter last wrote.
    public class ChatGameActorState
    {
        public string user;
        public string faction;
        public string effect;
        public long lastAction;
        public long lastActivity;
    }
}
