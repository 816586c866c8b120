/*
 * End-of-game popup that polls the game objectives each update and opens once they report a win or
 * a loss. Opening locks time scale and registers the popup with the back handler, then fills
 * texts, progression and sound before animating in. The menu button marks the game inactive,
 * saves, and loads the world map. The continue button, offered only after a win outside tutorials,
 * asks for confirmation, saves, releases the lock and back registration, and destroys the popup.
 * Saving sets the objectives' finished flag, which stops the polling from being set up on a later
 * load.
 */
using Cysharp.Threading.Tasks;
using Rendania.Services;
using Rendania.View.Popups;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Result
{
    public class GameResultPopup : Popup, IBackable
    {
        [SerializeField] Button menuButton;
        [SerializeField] Button continueButton;
        [SerializeField] TMP_Text headerText;
        [SerializeField] TMP_Text descText;
        [SerializeField] TMP_Text menuButtonText;
        [SerializeField] GameProgressionPanel progressionPanel;
        [SerializeField] DecisionPopup decisionPopup;

        /// <summary>
        /// Set on the first Show; keeps SelfUpdate from reopening the popup on every frame after
        /// the result is known.
        /// </summary>
        private bool isShown;

        protected override void Start()
        {
            base.Start();
            StartButtons();
            CallWhenGameReady(SetUp);
        }

        /// <summary>
        /// Runs once the game is ready; a game whose objectives are already marked finished never
        /// gets the polling update.
        /// </summary>
        private void SetUp()
        {
            if (IsGameFinished())
                return;

            SetUpUpdate(SelfUpdate);
        }

        private void StartButtons()
        {
            menuButton.onClick.AddListener(() => BackToWorldMap().Forget());
            continueButton.onClick.AddListener(() => ContinueGame().Forget());
        }

        /// <summary>
        /// hasActiveGame is cleared before Finish because SaveProgress writes the meta state, so
        /// the saved meta state already has no active game when the world map loads.
        /// </summary>
        private async UniTask BackToWorldMap()
        {
            MarkGameFinished();
            await Finish();
            Controller.LoadWorldMap().Forget();
        }

        private async UniTask ContinueGame()
        {
            // Declining the confirmation returns with buttons and state untouched, which leaves
            // the popup open.
            if (!await decisionPopup.Show(GetText("GameUI_BuildingRemovalPopup_Header"), GetText("GameUI_GameResult_Won_ContinuePopup_Description")))
                return;
            await Finish();
            // Release and Unregister undo BlockGame with the same owner, this, so play resumes
            // before the popup is destroyed.
            TimeScaleService.Release(this);
            BackableService.Unregister(this);
            Destroy();
        }

        private void SelfUpdate()
        {
            if (isShown)
                return;

            if (HasWon())
                Show(true);

            if (HasLost())
                Show(false);
        }

        private bool HasWon()
            => StateService.GameObjectives.hasWon;

        private bool HasLost()
            => StateService.GameObjectives.hasLost;

        private void Show(bool hasWon)
        {
            isShown = true;
            BlockGame();
            SetUpContent(hasWon);
            SetUpProgression();
            PlayResultSound();
            SetUpDynamicTexts(hasWon);
            AnimateShow();
        }

        /// <summary>
        /// The popup itself is the lock owner, and ContinueGame later passes the same owner to
        /// Release.
        /// </summary>
        private void BlockGame()
        {
            TimeScaleService.Lock(this, OnLockInput, disableLockSound: false);
            BackableService.Register(this);
        }

        private void SetUpContent(bool hasWon)
        {
            content.SetActive(true);
            continueButton.SetActive(hasWon && !TutorialService.IsAnyTutorial(Biome));
        }

        private void SetUpDynamicTexts(bool hasWon)
        {
            menuButtonText.text = GetText(TutorialService.IsFinishedOrDisabled() ? "GameUI_GameResult_MenuButton" : "GameUI_GameResult_MenuButton_Tutorial");
            headerText.text = GetText(hasWon ? "GameUI_GameResult_Won_Header" : "GameUI_GameResult_Lost_Header");
            descText.text = GetText(GetDescTextKey(hasWon));
        }

        /// <summary>
        /// A loss always gets the lost text regardless of tutorial state. A win during an
        /// unfinished tutorial gets its own text; any other win gets the regular win text.
        /// </summary>
        private string GetDescTextKey(bool hasWon)
        {
            if (!hasWon)
                return "GameUI_GameResult_Lost_Description";

            if (!TutorialService.IsFinishedOrDisabled())
                return "GameUI_GameResult_Won_Tutorial_Description";

            return "GameUI_GameResult_Won_Description";
        }

        private void SetUpProgression()
        {
            progressionPanel.SetUp();
        }

        private void OnLockInput()
        {
        }

        /// <summary>
        /// The popup is registered as backable while shown, but this action does nothing, so back
        /// input cannot close the result.
        /// </summary>
        public void Back() { }

        /// <summary>
        /// Buttons become non-interactive before the await, so neither button can start a second
        /// save while this one runs.
        /// </summary>
        private async UniTask Finish()
        {
            DisableButtons();
            await SaveProgress();
        }

        private void MarkGameFinished()
        {
            MetaStateService.Gameplay.hasActiveGame = false;
        }

        private void DisableButtons()
        {
            continueButton.interactable = false;
            menuButton.interactable = false;
        }

        private async UniTask SaveProgress()
        {
            // The finished flag is set before the awaited game state save, so it is part of what
            // gets written. The meta and world saves are called after that save completes.
            StateService.GameObjectives.finished = true;
            await StateService.SaveState();
            MetaStateService.SaveState();
            WorldStateService.SaveState();
        }

        private bool IsGameFinished()
            => StateService.GameObjectives.finished;

        protected override GameObject GetMainParent()
            => content.gameObject;

        private void PlayResultSound()
        {
            // Reads the objectives again rather than taking the Show argument; both come from the
            // same hasWon flag.
            SoundsManager.PlaySoundEffect(HasWon() ? Sounds.GameWon : Sounds.GameLost);
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();

            this.EnsureComponent(headerText, out headerText, "Content/Header");
            this.EnsureComponent(decisionPopup, out decisionPopup, "Content/DecisionPopup");

            this.EnsureComponent(descText, out descText, "Content/Desc");
            this.EnsureComponent(menuButton, out menuButton, "Content/Buttons/MenuButton");
            this.EnsureComponent(menuButtonText, out menuButtonText, "Content/Buttons/MenuButton/Text");
            this.EnsureComponent(continueButton, out continueButton, "Content/Buttons/ContinueButton");

            this.EnsureComponent(progressionPanel, out progressionPanel, "Content/ProgressionPanel");
        }
    }
}
