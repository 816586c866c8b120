/*
 * Steps through the difficulties that can be picked and are unlocked, sorted by index, using
 * previous and next buttons. The pick is stored in meta state and reported to the owner on each
 * change. Hovering shows a tooltip for the picked difficulty and biome, and the tooltip is
 * refreshed on each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI {

public class EmbarkDifficultyPicker : WorldMB, IPointerEnterHandler, IPointerExitHandler {

    [SerializeField] TMP_Text nameText;
    [SerializeField] Button previousButton;
    [SerializeField] Button nextButton;

    BiomeModel biome;
    Action<DifficultyModel> onChanged;
    DifficultyModel picked;
    bool showingTooltip;

    void Start() {
      previousButton.AddCallback(PickPrevious);
      nextButton.AddCallback(PickNext);
    }

    public void SetUp(BiomeModel biome, Action<DifficultyModel> onChanged) {
      this.biome = biome;
      this.onChanged = onChanged;
      UpdateView();
    }

    public DifficultyModel GetPickedDifficulty() {
      // Resolves the pick lazily. When none is set or it is no longer available, it takes the last
      // picked difficulty from meta state if that is still available, else the lowest-index
      // available one. First throws if nothing is available.
      if (picked == null || !IsAvailable(picked))
        picked = GetAvailable().FirstOrDefault(d => d.index == MetaStateService.Gameplay.lastPickedDifficlty)
          ?? GetAvailable().First();
      return picked;
    }

    List<DifficultyModel> GetAvailable() =>
      Settings.difficulties.Where(IsAvailable).OrderBy(d => d.index).ToList();

    bool IsAvailable(DifficultyModel difficulty) =>
      difficulty.canBePicked && MetaConditionsService.IsUnlocked(difficulty);

    void PickPrevious() => Pick(-1);

    void PickNext() => Pick(1);

    void Pick(int change) {
      var available = GetAvailable();
      // Clamps at both ends: with three difficulties available and the second picked, Pick(1)
      // gives index 2, and another Pick(1) stays at 2.
      var index = Mathf.Clamp(available.IndexOf(GetPickedDifficulty()) + change, 0, available.Count - 1);
      picked = available[index];
      MetaStateService.Gameplay.lastPickedDifficlty = picked.index;

      UpdateView();
      RefreshTooltip();
      // onChanged runs even when clamping left the pick unchanged, and SetUp must have set it
      // before any click.
      onChanged(picked);
    }

    void UpdateView() {
      var available = GetAvailable();
      var index = available.IndexOf(GetPickedDifficulty());
      nameText.SetText(GetPickedDifficulty().GetDisplayName());
      previousButton.interactable = index > 0;
      nextButton.interactable = index < available.Count - 1;
    }

    #region tooltip

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) {
      ShowTooltip();
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData) {
      HideTooltip();
    }

    void RefreshTooltip() {
      if (showingTooltip)
        ShowTooltip();
    }

    void ShowTooltip() {
      showingTooltip = true;
      GetTooltip()?.Show(RectTransform, GetTooltipSettings(), GetPickedDifficulty(), biome);
    }

    void HideTooltip() {
      GetTooltip()?.Hide(RectTransform);
      showingTooltip = false;
    }

    /// <summary>
    /// Hides the tooltip if it is showing, so a tooltip opened on hover is not left up when the
    /// picker is disabled.
    /// </summary>
    void OnDisable() {
      if (showingTooltip)
        HideTooltip();
    }

    DifficultyTooltip GetTooltip() => TooltipsService.Get<DifficultyTooltip>();

    TooltipSettings GetTooltipSettings() => GetComponent<TooltipSettingsOverride>()?.settings;

    #endregion

}

}
