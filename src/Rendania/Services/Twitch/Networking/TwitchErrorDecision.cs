/*
 * Two choices after a networking error: Retry, the first member and so the default, and Logout.
 */
namespace Rendania.Services.Twitch.Networking {
public enum TwitchErrorDecision {

  Retry,
  Logout

}
}
