/*
 * Answers the chat game's shared commands while the chat is active: a message whose whole text
 * equals the help command gets the help answer, and one equal to the leave command unregisters the
 * writer from its faction.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using UniRx;

namespace Rendania.Services.Twitch {

// The chat game's common commands: help (answered at most once per cooldown) and leaving one's faction.
public class TwitchChatService : Service, ITwitchChatService {

  private TwitchConfig Config => Settings.twitchConfig;

  protected override IService[] GetDependencies() => new IService[] {
    TwitchService,
    TwitchPrefsService,
    TwitchChattersService,
    TextsService,
    TimeService
  };

  protected override UniTask OnLoading() {
    TwitchService.OnChatMSG
      .Where(_ => IsChatActive())
      .Subscribe(ProcessMessage)
      .AddTo(destroyDisposables);
    return base.OnLoading();
  }

  /// <summary>
  /// The chat game service also calls this every second to turn its game on and off.
  /// </summary>
  public bool IsChatActive()
    => TwitchService.IsActive()
       && TwitchPrefsService.ChatGameEnabled.Value
       && TwitchService.GetChatStatus() == ChatConnectionStatus.Connected;

  private void ProcessMessage(StreamMSG msg) {
    if (IsCommand(msg, Config.helpCommand))
      AnswerHelp();
    else if (IsCommand(msg, Config.leaveFactionCommand))
      TwitchChattersService.Unregister(msg.user);
  }

  /// <summary>
  /// The whole message must exactly match either the localized command text or the default one,
  /// depending on the pref.
  /// </summary>
  private bool IsCommand(StreamMSG msg, Rendania.Model.LocaText command)
    => TwitchPrefsService.LocalizeChatCommands.Value
      ? msg.content == TextsService.GetLocaText(command.key)
      : msg.content == TextsService.GetDefaultLocaText(command.key);

  private void AnswerHelp() {
    // LastHelpResponse is kept on the Twitch service, so the cooldown holds across services,
    // measured against the config's value in ms.
    if (TimeService.Time - TwitchService.LastHelpResponse < Config.helpResponseCooldownMs)
      return;

    TwitchService.LastHelpResponse = TimeService.Time;
    TwitchService.WriteToChat(GetHelpResponse().Text);
  }

  private Rendania.Model.LocaText GetHelpResponse() {
    var forest = TwitchPrefsService.IsFactionActive(Config.forestFaction);
    var town = TwitchPrefsService.IsFactionActive(Config.townFaction);
    // When both factions are active, or neither is, the general answer is used.
    if (forest && !town)
      return Config.chatHelpResponseOnlyForest;
    if (town && !forest)
      return Config.chatHelpResponseOnlyTown;
    return Config.chatHelpResponse;
  }

}

}
