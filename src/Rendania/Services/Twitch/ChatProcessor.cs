/*
 * Base class for Twitch chat command handlers. A subclass decides through CanProcess whether a
 * message is for it. Execute rejects users without the right and logs a warning, logs the run when
 * the config allows it, and then calls OnExecute. IsMatch compares a message with a command in
 * either the default language or the localized language.
 */
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Twitch;

namespace Rendania.Services.Twitch
{
  [System.Serializable]
  public abstract class ChatProcessor : Serviceable
  {
    protected TwitchConfig Config => Settings.twitchConfig;

    public abstract bool CanProcess(StreamMSG msg);
    protected abstract bool IsValidForUser(StreamMSG msg);
    protected abstract void OnExecute(StreamMSG msg);

    public void Execute(StreamMSG msg)
    {
      // The permission check comes before logging and execution, so rejected messages never reach
      // OnExecute.
      if (!IsValidForUser(msg))
      {
        Log.Warning($"[TW][CHAT] {msg.user} have no right to use {msg.content}");
        return;
      }

      if (Config.ShouldLogInfo())
        Log.Info($"[TW][CHAT] Execute {GetType().Name} for {msg.user}");

      OnExecute(msg);
    }

    #region Common utils

    protected bool IsMatch(StreamMSG msg, LocaText loca)
    {
      if (!TwitchPrefsService.LocalizeChatCommands.Value)
      {
        // The comparison is exact and covers the whole message, so extra text or added arguments
        // make it fail.
        return msg.content == TextsService.GetDefaultLocaText(loca.key);
      }
      else
      {
        return msg.content == TextsService.GetLocaText(loca.key);
      }
    }

    protected TwitchFactionModel[] GetFactions() => Settings.twitchFactions;

    #endregion
  }
}
