/*
 * In-game pause menu popup. It opens when the game blackboard raises its game-menu request: it
 * refreshes the report, abandon and goals buttons, slides in, saves the game speed and locks the
 * time scale. Close releases that lock and hides the menu. The abandon button runs a confirmation
 * dialog, and its wording, like the button label, depends on whether the game objectives are
 * finished. A finished game moves on to the world map. An unfinished one is abandoned, with
 * tutorial progress, analytics, meta state and reputation updated before the menu closes.
 */
using Cysharp.Threading.Tasks;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Services;
using Rendania.Tutorial.Model;
using Rendania.View.Popups.GameMenu;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups
{
  public class GameMenuPopup : Popup
  {
    [SerializeField] private Button optionsButton;
    [SerializeField] private Button closeButton;
    [SerializeField] private Button hideButton;
    [SerializeField] private Button reportButton;
    [SerializeField] private Button abandonButton;
    [SerializeField] private Button wikiButton;
    [SerializeField] private Button goalsButton;
    [SerializeField] private TMP_Text reportButtonText;
    [SerializeField] private TMP_Text abandonButtonText;
    [SerializeField] private OptionsPopup optionsPopup;
    [SerializeField] private CanvasGroup canvasGroup;

    protected override void Start()
    {
      base.Start();
      StartButtons();
      PrepareForEvents();
    }

    private void PrepareForEvents()
    {
      // AddTo ties the subscription to this object's lifetime, so it is disposed when the popup is
      // destroyed.
      GameMB.GameBlackboardService.OnGameMenuRequested.Subscribe(Show).AddTo(this);
    }

    private void StartButtons()
    {
      closeButton.AddCallback(Close);
      // The background hide button also uses Close, so dismissing the menu with either button
      // releases the time-scale lock.
      hideButton.AddCallback(Close);
      optionsButton.AddCallback(ShowOptions);
      reportButton.AddCallback(Report);
      abandonButton.AddCallback(AbandonGame);
      wikiButton.AddCallback(ShowWiki);
      goalsButton.AddCallback(ShowGoals);
    }

    private void Report() => MB.BlackboardService.UserReportRequested.OnNext(CreateReportCommand());

    /// <summary>
    /// The report command carries this popup's canvas group as the caller canvas.
    /// </summary>
    private UserReportCommand CreateReportCommand() => new()
    {
      callerCanvas = canvasGroup
    };

    /// <summary>
    /// Labels and goals visibility are refreshed on every show, because finish state, tutorial
    /// state, input bindings and goals can change between openings. The game speed is saved before
    /// the lock is taken.
    /// </summary>
    private void Show()
    {
      SetUpReportButton();
      SetUpAbandonButton();
      SetUpGoalsButton();
      AnimateShow();
      GameMB.TimeScaleService.SaveGameSpeed();
      GameMB.TimeScaleService.Lock(this, MB.SoundsManager.PlayFailedSound);
    }

    private void SetUpReportButton()
    {
      // The feedback label embeds the display name of the input currently bound to submitting a
      // report.
      reportButtonText.text = GetText("GameUI_GameMenu_Feedback", MB.InputService.GetBindingName(MB.InputConfig.SubmitReport));
    }

    private void SetUpAbandonButton() => abandonButtonText.text = GetAbandonText();

    /// <summary>
    /// Finished objectives take priority over tutorials, so a finished tutorial game still shows
    /// the move-on label.
    /// </summary>
    private string GetAbandonText()
    {
      if ( IsFinished() )
        return GetText("GameUI_GameMenu_MoveOn");

      if ( IsAnyTutorial() )
        return GetText("MenuUI_Options_SkipTutorial");

      return GetText("GameUI_GameMenu_Abandon");
    }

    private void SetUpGoalsButton() => goalsButton.SetActive(MB.MetaPerksService.AreGoalsEnabled());

    private void Close()
    {
      GameMB.TimeScaleService.Release(this);
      Hide();
    }

    private void AbandonGame() => AbandonGameAsync().Forget();

    /// <summary>
    /// If the player declines the dialog, the method returns and nothing changes. The same
    /// IsFinished check picks both the dialog text and the branch: a finished game goes to the
    /// world map and an unfinished one is abandoned.
    /// </summary>
    private async UniTaskVoid AbandonGameAsync()
    {
      if ( !await GetDecisionPopup().Show(GetAbandonPopupHeader(), GetAbandonPopupDesc()) )
        return;

      if ( IsFinished() )
      {
        MoveOn();
        return;
      }

      Abandon();
    }

    /// <summary>
    /// Tutorial progress is recorded first. Then the abandon is reported to analytics, the
    /// active-game flag is cleared and reputation is told. Last, Close releases the time-scale lock
    /// and hides the menu.
    /// </summary>
    private void Abandon()
    {
      SecureTutorialAbandon();
      GameMB.GameAnalyticsService.GameResult.GameAbandoned();
      MB.MetaStateService.Gameplay.hasActiveGame = false;
      GameMB.ReputationService.Abandon();
      Close();
    }

    /// <summary>
    /// Advances an active tutorial to its end phase. The first-tutorial and second-tutorial checks
    /// are independent, and each is keyed on the current biome.
    /// </summary>
    private void SecureTutorialAbandon()
    {
      if ( !MB.TutorialService.IsActive() )
        return;

      if ( MB.TutorialService.IsFirstTutorial(GameMB.Biome) )
        MB.TutorialService.Progress(TutorialPhase.Tut1End);

      if ( MB.TutorialService.IsSecondTutorial(GameMB.Biome) )
        MB.TutorialService.Progress(TutorialPhase.Tut2End);
    }

    /// <summary>
    /// Clears the active-game flag, then starts the world map load without awaiting it.
    /// </summary>
    private void MoveOn()
    {
      MB.MetaStateService.Gameplay.hasActiveGame = false;
      MB.Controller.LoadWorldMap().Forget();
    }

    private string GetAbandonPopupHeader()
    {
      if ( !IsFinished() )
        return GetText("GameUI_GameMenu_Abandon_PopupHeader");

      return GetText("GameUI_GameMenu_MoveOn_PopupHeader");
    }

    private string GetAbandonPopupDesc()
    {
      if ( !IsFinished() )
        return GetText("GameUI_GameMenu_Abandon_PopupDesc");

      return GetText("GameUI_GameMenu_MoveOn_PopupDesc");
    }

    private void ShowOptions()
    {
      // This calls Hide rather than Close, so the time-scale lock taken in Show stays held while
      // options are open. AnimateShow is handed to the options popup as its callback.
      Hide();
      optionsPopup.Show(AnimateShow);
    }

    private bool IsFinished() => GameMB.StateService.GameObjectives.finished;

    /// <summary>
    /// Showing and hiding toggle only the Content child, not this component's own object.
    /// </summary>
    protected override GameObject GetMainParent() => content.gameObject;

    private void ShowWiki() => MB.BlackboardService.WikiPopupRequested.OnNext();

    private void ShowGoals() => MB.BlackboardService.GoalsPopupRequested.OnNext(true);

    #region IEditorInit

    /// <summary>
    /// Binds each serialized reference to the component at its given path below this object, after
    /// the base popup has set up its blend and content.
    /// </summary>
    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      this.EnsureComponent(canvasGroup, out canvasGroup);
      this.EnsureComponent(content, out content, "Content");
      this.EnsureComponent(closeButton, out closeButton, "Content/Main/Close");
      this.EnsureComponent(hideButton, out hideButton, "Content/Main/BG/Hide");
      this.EnsureComponent(abandonButton, out abandonButton, "Content/Main/Abandon");
      this.EnsureComponent(abandonButtonText, out abandonButtonText, "Content/Main/Abandon/Text");
      this.EnsureComponent(reportButtonText, out reportButtonText, "Content/Main/Report/Text");
      this.EnsureComponent(optionsButton, out optionsButton, "Content/Main/Options");
      this.EnsureComponent(reportButton, out reportButton, "Content/Main/Report");
      this.EnsureComponent(wikiButton, out wikiButton, "Content/Main/Wiki");
      this.EnsureComponent(goalsButton, out goalsButton, "Content/Main/Goals");
      this.EnsureComponent(optionsPopup, out optionsPopup, "Options");
    }

    #endregion
  }
}
