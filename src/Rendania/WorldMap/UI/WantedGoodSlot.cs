/*
 * Shows one wanted good by copying its icon sprite and activating the slot. The city tooltip fills
 * these slots for its trade-route list.
 */
#nullable disable
namespace Rendania.WorldMap.UI {
  public class WantedGoodSlot : MB, Rendania.View.ISlot, IMB {
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image icon;
    public void SetUp(Rendania.Model.GoodModel good) {
      icon.sprite = good.icon;
      SetActive(true);
    }
    private void EditorSetUp() => this.EnsureComponent<UnityEngine.UI.Image>(icon, out icon, "Icon", 0);
  }
}
