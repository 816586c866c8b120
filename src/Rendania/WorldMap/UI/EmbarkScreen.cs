/*
 * Runs the embark screen for a world-map field. A playable-field click opens it: it stores the
 * field, fills the pick screen, field panel and difficulty picker, fades in the blend, locks input
 * and zooms the camera in. Difficulty changes from the picker are forwarded to the field panel and
 * the pick screen. Cancel closes the screen only if the pick screen agrees to hide. Embarking
 * saves the town name, creates the game conditions from the picks and loads a new game.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.View;
using Rendania.View.Menu.Pick;
using Rendania.WorldMap;
using Rendania.WorldMap.UI;
using QFSW.QC.Utilities;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI {

public class EmbarkScreen : WorldMB {

    [SerializeField] BuildingsPickScreen pickScreen;
    [SerializeField] WorldFieldPanel fieldPanel;
    [SerializeField] float zoomPos = -5;
    [SerializeField] EmbarkDifficultyPicker difficultyPicker;
    [SerializeField] TMP_InputField cityNameInput;
    [SerializeField] TMP_Text biomName;
    [SerializeField] Button cancelButton;
    [SerializeField] Image blend;
    [SerializeField] float blendDuration = 1;
    [SerializeField] float blendAlpha = 0.8f;

    [Header("Blend Animation")]
    [SerializeField] Ease blendEase;

    [Header("Manual Refs")]
    [SerializeField] AnimatedPanel biomePanel;
    [SerializeField] AnimatedPanel[] toShow;

    /// <summary>
    /// The field currently previewed. It is set in Show and read again when embarking.
    /// </summary>
    WorldField field;

    #region setup

    void Start() {
      PrepareForEvents();
      StartButtons();
    }

    void PrepareForEvents() {
      WorldBlackboardService.OnPlayableFieldClicked
        .Subscribe(Show)
        .AddTo(this);
    }

    void StartButtons() {
      cancelButton.AddCallback(CancelClicked);
    }

    #endregion

    #region show

    /// <summary>
    /// The pick screen receives Embark as its confirm callback. Both panels start from the picker's
    /// current difficulty before the picker is bound to this biome.
    /// </summary>
    void Show(WorldField field) {
      this.field = field;

      pickScreen.Show(difficultyPicker.GetPickedDifficulty(), Embark);
      fieldPanel.Show(field, difficultyPicker.GetPickedDifficulty());
      difficultyPicker.SetUp(field.Biome, OnDifficultyChanged);

      AnimateShow();
      UpdateCancelButton();

      // Locked with this screen as owner. HideAsync releases it with the same owner once the
      // camera has zoomed out.
      InputService.LockInput(this);

      biomName.SetText(field.Biome.displayName);
      WorldBlackboardService.OnFieldPreviewShown.OnNext(Unit.Default);
      WorldController.CameraController.ZoomIn(GetZoomPos(field)).Forget();
    }

    void AnimateShow() {
      blend.SetActive(true);
      blend.DOFade(blendAlpha, blendDuration).SetEase(blendEase);
      foreach (var panel in toShow)
        panel.Show();
    }

    #endregion

    #region hide

    void AnimateHide() {
      blend.DOFade(0, blendDuration).SetEase(blendEase);
      foreach (var panel in toShow)
        panel.Hide();
      biomePanel.Hide();
    }

    /// <summary>
    /// Keeps the field's x and y and replaces z with zoomPos, so a field at (4, 2) with the default
    /// -5 gives (4, 2, -5).
    /// </summary>
    Vector3 GetZoomPos(WorldField field) =>
      new Vector3(field.Position.x, field.Position.y, zoomPos);

    void CancelClicked() => TryHide().Forget();

    /// <summary>
    /// The pick screen may refuse to hide, and in that case the embark screen stays open.
    /// </summary>
    async UniTask TryHide() {
      if (await pickScreen.TryHide())
        Hide();
    }

    void Hide() => HideAsync().Forget();

    /// <summary>
    /// The preview-closed event fires right away, but the blend stays active and input stays locked
    /// until the camera zoom-out finishes.
    /// </summary>
    async UniTask HideAsync() {
      AnimateHide();
      PlayZoomOutSound();
      DispatchHideEvents();

      await WorldController.CameraController.ZoomOut();
      blend.SetActive(false);
      InputService.ReleaseInput(this);
    }

    void DispatchHideEvents() {
      WorldBlackboardService.OnFieldPreviewClosed.OnNext(Unit.Default);
    }

    void PlayZoomOutSound() => SoundsManager.PlaySoundEffect(Sounds.WorldZoomOut);

    #endregion

    #region difficulty

    /// <summary>
    /// The town name is written into the field state before the conditions are created and the new
    /// game is requested.
    /// </summary>
    void Embark() {
      SaveTownName();
      CreateGameConditions();
      GameSaveService.RequestNewGame();
      Controller.LoadGame().Forget();
    }

    /// <summary>
    /// Collects the biome, caravan, difficulty, cube position and used embark points from the
    /// current picks into new game conditions.
    /// </summary>
    void CreateGameConditions() {
      new RegularGameConditionsCreator()
        .CreateConditions(
          biome: field.Biome,
          caravan: GetPickedCaravan(),
          difficulty: GetPickedDifficulty(),
          field: field.CubicPos,
          embarkPointsUsed: GetEmbarkPointsUsed()
        );
    }

    DifficultyModel GetPickedDifficulty() => difficultyPicker.GetPickedDifficulty();

    /// <summary>
    /// Keeps the field panel and the pick screen in step with the difficulty chosen in the picker.
    /// </summary>
    void OnDifficultyChanged(DifficultyModel difficulty) {
      fieldPanel.AdjustToDifficulty(difficulty);
      pickScreen.AdjustToDifficulty(difficulty);
    }

    #endregion

    #region conditions

    /// <summary>
    /// Read from the field panel, which takes it from the world blackboard.
    /// </summary>
    EmbarkCaravanState GetPickedCaravan() => fieldPanel.GetPickedCaravan();

    void SaveTownName() => field.State.name = GetPickedTownName();

    /// <summary>
    /// An empty or null input field falls back to a random town name.
    /// </summary>
    string GetPickedTownName() {
      if (!string.IsNullOrEmpty(cityNameInput.text))
        return cityNameInput.text;
      return WorldStateService.GetRandomTownName();
    }

    int GetEmbarkPointsUsed() => pickScreen.GetPointsUsed();

    #endregion

    #region tutorial

    void UpdateCancelButton() {
      // While a tutorial is active the button's BackableButton component is disabled.
      cancelButton.GetComponent<BackableButton>().enabled = !TutorialService.IsActive();
    }

    #endregion

    #region editor

    void EditorSetUp() {
      this.EnsureComponent(ref pickScreen, "BuildingsPickScreen");
      this.EnsureComponent(ref fieldPanel, "WorldFieldPanel");
      this.EnsureComponent(ref difficultyPicker, "LowerPanel/Difficulty");
      this.EnsureComponent(ref cancelButton, "CancelButton");
      this.EnsureComponent(ref cityNameInput, "LowerPanel/NameInputField");
      this.EnsureComponent(ref biomName, "BiomName/Text");
      this.EnsureComponent(ref blend, "Blend");
      // Leaves the cancel button and the blend inactive after wiring the references.
      cancelButton.SetActive(false);
      blend.SetActive(false);
    }

    #endregion

}

}
