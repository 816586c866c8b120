/*
 * Tooltip for a field that carries a modifier. Name, label and description all come from the
 * modifier's effect, and the effect slot is drawn with that effect's positive or negative flag
 * before the shared show animation.
 */
#nullable disable
namespace Rendania.WorldMap.UI {
  public class WorldFieldModifierTooltip : Tooltip, ITooltip {
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text nameText;
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text labelText;
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text descText;
    [UnityEngine.SerializeField]
    private Rendania.View.HUD.EffectSlot effect;
    /// <summary>
    /// Texts and slot are filled before AnimateShow so the tooltip appears already complete.
    /// </summary>
    public void Show(UnityEngine.RectTransform target, Rendania.Model.ModifierModel modifier, TooltipSettings settings) {
      SetUpTexts(modifier);
      SetUpSlot(modifier);
      AnimateShow(target, settings);
    }
    /// <summary>
    /// The second argument is the effect's own isPositive, so the slot's styling follows the effect
    /// itself.
    /// </summary>
    private void SetUpSlot(Rendania.Model.ModifierModel modifier) => effect.SetUp(modifier.effect, modifier.effect.isPositive);
    private void SetUpTexts(Rendania.Model.ModifierModel modifier) {
      nameText.SetText(modifier.effect.DisplayName);
      labelText.SetText(modifier.effect.label.displayName);
      descText.SetText(modifier.effect.Description);
    }
    protected override void EditorSetUp() {
      base.EditorSetUp();
      this.EnsureComponent<TMPro.TMP_Text>(nameText, out nameText, "Content/Name", 0);
      this.EnsureComponent<TMPro.TMP_Text>(labelText, out labelText, "Content/Label", 0);
      this.EnsureComponent<TMPro.TMP_Text>(descText, out descText, "Content/Desc", 0);
      this.EnsureComponent<Rendania.View.HUD.EffectSlot>(effect, out effect, "Content/Effect", 0);
    }
  }
}
