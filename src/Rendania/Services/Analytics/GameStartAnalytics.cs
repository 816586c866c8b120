/*
 * Init subscribes to the game controller's start signal and keeps only starts flagged true. For
 * each of these it sends one event with the biome, the meta conditions' difficulty, the
 * daily-challenge and custom-game flags, and the count of finished games.
 */
using System.Collections.Generic;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services.Analytics
{
  // Sends the conditions of every settlement when it starts (not when a save is loaded).
  public class GameStartAnalytics : GameBaseAnalytics
  {
    public const string GameStarted = "game_started";
    public const string BiomeParam = "biome";
    public const string Difficulty = "difficulty";
    public const string DailyChallenge = "daily_challenge";
    public const string CustomGame = "custom_game";
    public const string GamesFinished = "games_finished";

    MetaConditionsState Conditions => MetaStateService.GameConditions;

    public GameStartAnalytics( IAnalyticsSender sender ) : base( sender )
    {
    }

    public override void Init()
    {
      base.Init();

      // base.Init runs first, and the subscription is added to disposables so it ends with them.
      GameController.OnGameStarted
        .Where( newGame => newGame )
        .Subscribe( _ => SendGameStarted() )
        .AddTo( disposables );
    }

    void SendGameStarted()
    {
      SendEvent( GameStarted, new Dictionary<string, object>
      {
        { BiomeParam, Biome.Name },
        { Difficulty, Conditions.difficulty },
        { DailyChallenge, Conditions.isDailyChallange },
        { CustomGame, Conditions.isCustomGame },
        { GamesFinished, MetaStateService.Stats.gamesFinished }
      } );
    }
  }
}
