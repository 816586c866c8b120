/*
 * Each Show generates the day's challenge and fills the texts and slot lists from it; a change of
 * difficulty rebuilds only the rewards. Embarking turns the challenge and the picked difficulty
 * into game conditions, then requests a new game and loads it.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.View.HUD;
using Rendania.View.Menu.Pick;
using Rendania.View.Popups;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
  // Today's challenge, the same for every player on a day: its biome, caravan, modifiers and rewards; the player picks
  // a difficulty and embarks. Rewards are paid once a day for each difficulty.
  public class DailyChallengePopup : Popup, IWorldObject
  {
    [SerializeField] Button closeButton;
    [SerializeField] Button startButton;
    [SerializeField] TMP_Text biomeText;
    [SerializeField] TMP_Text timeLeftText;
    [SerializeField] TMP_Text cycleOverText;
    [SerializeField] EmbarkDifficultyPicker difficultyPicker;
    [SerializeField] List<RaceSlot> raceSlots;
    [SerializeField] List<EffectSlot> modifiersSlots;
    [SerializeField] List<EffectSlot> embarkEffectsSlots;
    [SerializeField] List<GoodSlot> embarkGoodsSlots;
    [SerializeField] List<MetaCurrencySlot> rewardsSlots;

    /// <summary>
    /// Set on every Show. Embark and the setup methods all read it, so none of them may run before
    /// the first Show.
    /// </summary>
    DailyChallengeData challenge;

    protected override void Start()
    {
      base.Start();
      closeButton.AddCallback(Hide);
      startButton.AddCallback(Embark);
      this.GetWorldBlackboardService().DailyChallengePopupRequested.Subscribe(Show).AddTo(this);
    }

    void Show(bool playShowAnim)
    {
      // The challenge is generated again on each show rather than cached.
      challenge = new DailyChallengeGenerator().GenerateDaily();
      biomeText.text = GetBiome().displayName.Text;
      timeLeftText.text = GetText(Texts.UI.DailyChallengePopupTexts.TimeLeftKey, GetTimeLeft());
      difficultyPicker.SetUp(GetBiome(), _ => SetUpRewards());
      SetUpRaces();
      SetUpModifiers();
      SetUpEffects(embarkEffectsSlots, challenge.embarkEffects, true);
      SetUpGoods(embarkGoodsSlots, challenge.embarkGoods);
      SetUpRewards();
      SetUpStart();
      AnimateShow(playShowAnim);
    }

    BiomeModel GetBiome() => MB.Settings.GetBiome(challenge.biome);

    string GetTimeLeft()
    {
      var now = MB.TimeService.UtcNow;
      // Gives the time left until the next UTC midnight in hours and minutes; for example, 21:15
      // UTC shows 02:45. Seconds are dropped, not rounded.
      return (now.Date.AddDays(1) - now).ToString(@"hh\:mm");
    }

    void SetUpRaces()
    {
      var index = 0;
      foreach (var race in challenge.races)
        GetOrCreate(raceSlots, index++).SetUp(MB.Settings.GetRace(race), challenge.initialVillagers.Count(v => v == race));
      HideRest(raceSlots, index);
    }

    void SetUpModifiers()
    {
      var index = 0;
      // Early modifiers are listed before late ones. Each is looked up by effect name in settings,
      // and the effect's isPositive flag is passed to its slot.
      foreach (var effect in challenge.earlyModifiers.Concat(challenge.lateModifiers).Select(MB.Settings.GetEffect))
        GetOrCreate(modifiersSlots, index++).SetUp(effect, effect.isPositive);
      HideRest(modifiersSlots, index);
    }

    void SetUpRewards()
    {
      var index = 0;
      // Rewards depend on the picked difficulty, so this runs again whenever the difficulty picker
      // reports a change.
      foreach (var reward in MB.DailyService.GetRewardsFor(difficultyPicker.GetPickedDifficulty(), challenge.baseRewards))
        GetOrCreate(rewardsSlots, index++).SetUp(reward);
      HideRest(rewardsSlots, index);
    }

    // No town can be founded when the storm is about to come.
    void SetUpStart()
    {
      var isCycleOver = this.GetWorldServices().WorldCalendarService.IsStormAboutToCome();
      cycleOverText.SetActive(isCycleOver);
      cycleOverText.text = GetText(Texts.UI.DailyChallengePopupTexts.CycleOver);
      startButton.interactable = !isCycleOver;
    }

    void Embark()
    {
      // The difficulty is read from the picker again here, and the picker falls back to an
      // available difficulty if needed.
      new DailyChallengeConditionsCreator(challenge, difficultyPicker.GetPickedDifficulty()).CreateConditions();
      MB.GameSaveService.RequestNewGame();
      MB.Controller.LoadGame().Forget();
    }

    protected override GameObject GetMainParent() => content.gameObject;

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      this.EnsureComponent(closeButton, out closeButton, "Content/CloseButton");
      this.EnsureComponent(startButton, out startButton, "Content/StartButton");
      this.EnsureComponent(biomeText, out biomeText, "Content/Biome");
      this.EnsureComponent(timeLeftText, out timeLeftText, "Content/TimeLeft");
      this.EnsureComponent(cycleOverText, out cycleOverText, "Content/CycleOver");
      this.EnsureComponent(difficultyPicker, out difficultyPicker, "Content/Difficulty");
      this.EnsureArray(raceSlots, out raceSlots, "Content/Races");
      this.EnsureArray(modifiersSlots, out modifiersSlots, "Content/Modifiers");
      this.EnsureArray(embarkEffectsSlots, out embarkEffectsSlots, "Content/EmbarkEffects");
      this.EnsureArray(embarkGoodsSlots, out embarkGoodsSlots, "Content/EmbarkGoods");
      this.EnsureArray(rewardsSlots, out rewardsSlots, "Content/Rewards");
    }
  }
}
