/*
 * World map menu popup, opened by the world blackboard's world-menu request and reopened through
 * Back. Each show refreshes the report label and slides the popup in. Unlike the in-game menu, it
 * takes no time-scale lock, so the close and hide buttons both just call Hide. It forwards report
 * and wiki requests to the shared blackboard, opens options while hidden, and offers a tutorial
 * replay behind a confirmation dialog.
 */
using Cysharp.Threading.Tasks;
using Rendania.Controller;
using Rendania.View.Popups.GameMenu;
using Rendania.WorldMap;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups
{
  public class WorldMenuPopup : Popup, IWorldObject
  {
    [SerializeField] private Button optionsButton;
    [SerializeField] private Button closeButton;
    [SerializeField] private Button hideButton;
    [SerializeField] private Button reportButton;
    [SerializeField] private Button tutorialButton;
    [SerializeField] private Button wikiButton;
    [SerializeField] private TMP_Text reportButtonText;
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
      this.GetWorldBlackboardService().OnWorldMenuRequested.Subscribe(Show).AddTo(this);
    }

    private void StartButtons()
    {
      closeButton.AddCallback(Hide);
      hideButton.AddCallback(Hide);
      optionsButton.AddCallback(ShowOptions);
      tutorialButton.AddCallback(ReplayTutorial);
      reportButton.onClick.AddListener(Report);
      wikiButton.onClick.AddListener(ShowWiki);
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
    /// Public entry point that shows the menu again, refreshing its report label.
    /// </summary>
    public void Back() => Show();

    private void Show()
    {
      SetUpReportButton();
      AnimateShow();
    }

    private void SetUpReportButton()
    {
      reportButtonText.text = GetText("GameUI_GameMenu_Feedback", MB.InputService.GetBindingName(MB.InputConfig.SubmitReport));
    }

    private void ShowOptions()
    {
      // Hides the menu and hands AnimateShow to the options popup as its callback.
      Hide();
      optionsPopup.Show(AnimateShow);
    }

    private void ShowWiki() => MB.BlackboardService.WikiPopupRequested.OnNext();

    private void ReplayTutorial() => ReplayTutorialAsync().Forget();

    /// <summary>
    /// Declining the dialog leaves everything unchanged. On confirmation, the menu hides before the
    /// world tutorial service replays the tutorial.
    /// </summary>
    public async UniTaskVoid ReplayTutorialAsync()
    {
      if ( !await GetDecisionPopup().Show(
            GetText("GameUI_GameMenu_ReplayTutorial_PopupHeader"),
            GetText("GameUI_GameMenu_ReplayTutorial_PopupDesc") ) )
        return;
      
      Hide();
      this.GetWorldTutorialService().ReplayTutorial();
    }

    protected override GameObject GetMainParent() => content.gameObject;

    #region IEditorInit

    /// <summary>
    /// Binds each serialized reference to the component at its given path below this object, after
    /// the base popup's setup.
    /// </summary>
    protected override void EditorSetUp()
    {
      base.EditorSetUp();

      this.EnsureComponent(canvasGroup, out canvasGroup);
      this.EnsureComponent(content, out content, "Content");
      this.EnsureComponent(closeButton, out closeButton, "Content/Main/Close");
      this.EnsureComponent(hideButton, out hideButton, "Content/Main/BG/Hide");
      this.EnsureComponent(tutorialButton, out tutorialButton, "Content/Main/Tutorial");
      this.EnsureComponent(optionsButton, out optionsButton, "Content/Main/Options");
      this.EnsureComponent(reportButton, out reportButton, "Content/Main/Report");
      this.EnsureComponent(wikiButton, out wikiButton, "Content/Main/Wiki");
      this.EnsureComponent(optionsPopup, out optionsPopup, "Options");
      this.EnsureComponent(reportButtonText, out reportButtonText, "Content/Main/Report/Text");
    }

    #endregion
  }
}
