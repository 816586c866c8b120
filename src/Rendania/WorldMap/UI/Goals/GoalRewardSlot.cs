/*
 * Shows one goal reward: the reward itself is passed to the nested slot, and the completion flag
 * switches a checkmark on or off and swaps the icon's material.
 */
#nullable disable
namespace Rendania.WorldMap.UI.Goals {
  public class GoalRewardSlot : MB {
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image icon;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject checkmark;
    [UnityEngine.SerializeField]
    private Rendania.View.HUD.MetaRewardSimpleSlot slot;
    /// <summary>
    /// Call this on every refresh. With isCompleted false, the checkmark is hidden and the icon
    /// material is reset to null, so a reused slot loses any earlier greyed state.
    /// </summary>
    public void SetUp(Rendania.Model.Meta.MetaRewardModel reward, bool isCompleted) {
      SetUpSlot(reward);
      SetUpCheckmark(isCompleted);
      SetUpIcon(isCompleted);
    }
    private void SetUpSlot(Rendania.Model.Meta.MetaRewardModel reward) => slot.SetUp(reward);
    private void SetUpCheckmark(bool isCompleted) => checkmark.SetActive(isCompleted);
    private void SetUpIcon(bool isCompleted) => icon.material = isCompleted ? MB.Prefabs.UIGreyscaleMaterial : null;
    private void EditorSetUp() {
      this.EnsureComponent<Rendania.View.HUD.MetaRewardSimpleSlot>(slot, out slot, null, 0);
      this.EnsureComponent<UnityEngine.UI.Image>(icon, out icon, "Icon", 0);
      EnsureComponent(checkmark, out checkmark, "Checkmark", 0);
    }
  }
}
