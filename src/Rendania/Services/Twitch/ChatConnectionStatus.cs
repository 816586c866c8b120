/*
 * Chat connection states with explicit values zero to three, None being the default.
 */
namespace Rendania.Services.Twitch {

public enum ChatConnectionStatus {

  None = 0,
  Connecting = 1,
  Connected = 2,
  Disconnected = 3

}

}
