/*
 * Drives the world-map button that opens the capital field at cube position zero. Its indicator is
 * visible while the capital has no unlocked upgrades. The indicator is refreshed once the map is
 * ready and again each time a capital upgrade is unlocked.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI {

public class EnterCitadelButton : WorldMB {

    [SerializeField] Button button;
    [SerializeField] GameObject indicator;

    #region setup

    void Start() {
      StartButton();
      PrepareForEvents();
      CallWhenMapReady(SetUpIndicator);
    }

    void PrepareForEvents() {
      WorldBlackboardService.CapitalUpgradeUnlocked
        .Subscribe(SetUpIndicator)
        .AddTo(this);
    }

    void StartButton() => button.AddCallback(OpenCitadel);

    #endregion

    /// <summary>
    /// Raises the capital-click event with the field at the origin rather than acting on the
    /// capital directly.
    /// </summary>
    void OpenCitadel() =>
      WorldBlackboardService.OnCapitalFieldClicked.OnNext(WorldMapService.GetField(Vector3Int.zero));

    void SetUpIndicator() =>
      indicator.SetActive(MetaStateService.Capital.unlockedUpgrades.Count == 0);

    #region editor

    void EditorSetUp() {
      this.EnsureComponent(ref button);
      EnsureComponent(ref indicator, "Indicator");
    }

    #endregion

}

}
