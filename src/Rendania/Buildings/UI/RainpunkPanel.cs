/*
 * Shows the rainpunk section for the workshop whose network is requested, and hides it when the
 * network is released. The content is active only if the meta perk enables rainpunk and the
 * workshop's model has rainpunk data. While it is active, Update redraws the unlock button, price
 * text and water tank every frame.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
// A picked workshop's engines, where the rainpunk is enabled: the button that unlocks them for their price, and the
// tank of the water they use.
public class RainpunkPanel : GameMB {
    [SerializeField] GameObject content;
    [SerializeField] Button unlockButton;
    [SerializeField] TMP_Text unlockText;
    [SerializeField] WaterTankBar tankBar;

    Workshop current;

    void Start() {
        unlockButton.onClick.AddListener(Unlock);
        GameBlackboardService.WorkshopNetworkRequested.Subscribe(Show).AddTo(this);
        GameBlackboardService.WorkshopNetworkReleased.Subscribe(_ => Hide()).AddTo(this);
        // The panel starts hidden until a workshop's network is requested.
        Hide();
    }

    void Show(Workshop workshop) {
        current = workshop;
        content.SetActive(MetaPerksService.IsRainpunkEnabled() && workshop.model.rainpunk != null);
    }

    void Hide() {
        current = null;
        content.SetActive(false);
    }

    void Update() {
        // This guard keeps the rainpunk fields from being read when the model has none, because
        // the content stays inactive in that case.
        if (current == null || !content.activeSelf) {
            return;
        }

        var price = current.model.rainpunk.unlockPrice;
        // Once rainpunk is unlocked, the button and price text are hidden and only the tank
        // remains.
        unlockButton.gameObject.SetActive(!current.state.rainpunkUnlocked);
        unlockText.gameObject.SetActive(!current.state.rainpunkUnlocked);
        unlockButton.interactable = current.CanUnlockRainpunk();
        unlockText.text = GetText(Texts.UI.RainpunkPanelTexts.UnlockButtonTextKey, $"{price.amount} {price.DisplayName}");
        tankBar.SetUp(current.GetWaterType());
    }

    void Unlock() => current.UnlockRainpunk();
}
}
