/*
 * Poll modes with explicit values. Inactive is zero and so the default.
 */
namespace Rendania.Services.Twitch {
public enum TwitchPollMode {

  Inactive = 0,
  Automatic = 1,
  Button = 2

}
}
