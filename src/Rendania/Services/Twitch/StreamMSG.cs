namespace Rendania.Services.Twitch {

// One line of the stream's chat: its IRC command, who wrote it and what.
public class StreamMSG {

  public readonly string command;
  public readonly string user;
  public readonly string content;

  /// <summary>
  /// Its fields are readonly, so every processor reads the same message.
  /// </summary>
  public StreamMSG(string command, string user, string content) {
    this.command = command;
    this.user = user;
    this.content = content;
  }

}

}
