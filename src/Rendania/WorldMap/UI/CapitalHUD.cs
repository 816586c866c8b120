/*
 * Shows the capital panel's level and experience texts and its close button. The stats are filled
 * when the panel is enabled and the map is ready, and again whenever the meta rewards popup
 * closes. Closing raises OnCapitalClosed, which the transition controller handles by returning to
 * the world view.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Rendania.WorldMap.UI
{
  public class CapitalHUD : WorldMB
  {
    [SerializeField] TMP_Text levelText;
    [SerializeField] TMP_Text expText;
    [SerializeField] Button closeButton;

    void Start()
    {
      StartButtons();
      PrepareForEvents();
    }

    void OnEnable()
    {
      // Runs on each enable, so the texts are refreshed every time the capital opens. The show
      // sound plays at once, without waiting for the map.
      CallWhenMapReady(SetUp);
      PlayShowSound();
    }

    void StartButtons() =>
      closeButton.OnClickAsObservable().Subscribe(_ => Close()).AddTo(this);

    void PrepareForEvents() =>
      MB.BlackboardService.MetaRewardsPopupClosed.Subscribe(_ => SetUpStats()).AddTo(this);

    void SetUp() => SetUpStats();
    void SetUpStats()
    {
      levelText.text = GetText("WorldUI_CapitalPanel_Level", MB.MetaStateService.Level.level);
      expText.text = GetText("WorldUI_CapitalPanel_Exp", MB.MetaStateService.Level.exp, MB.MetaStateService.Level.targetExp);
    }

    void Close() => WorldBlackboardService.OnCapitalClosed.OnNext();

    void PlayShowSound() =>
      MB.SoundsManager.PlaySoundEffect(MB.Sounds.CapitalShow);

    void EditorSetUp()
    {
      this.EnsureComponent(levelText, out levelText, "Stats/LevelText");
      this.EnsureComponent(expText, out expText, "Stats/ExpText");
      this.EnsureComponent(closeButton, out closeButton, "CloseButton");
    }
  }
}
