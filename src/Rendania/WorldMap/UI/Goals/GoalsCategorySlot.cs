/*
 * A clickable category entry. SetUp stores a category and a callback, the button reports each
 * click by passing this slot back, and the owner marks the chosen entry through Pick and Unpick.
 */
#nullable disable
namespace Rendania.WorldMap.UI.Goals {
  public class GoalsCategorySlot : MB {
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Button button;
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text nameText;
    [UnityEngine.SerializeField]
    private Rendania.View.HUD.UIHighlight highlight;
    private Rendania.Model.LabelModel category;
    /// <summary>
    /// Invoked with this slot on each click. SetUp must run before any click, because OnClick calls
    /// it directly.
    /// </summary>
    private System.Action<GoalsCategorySlot> callback;
    private void Start() {
      StartButton();
    }
    private void StartButton() {
      button.AddCallback(new UnityEngine.Events.UnityAction(OnClick));
    }
    public void SetUp(Rendania.Model.LabelModel category, System.Action<GoalsCategorySlot> callback) {
      this.category = category;
      this.callback = callback;
      SetUpName();
      SetActive(true);
    }
    private void SetUpName() {
      // A null category is allowed and is labelled with the localized text under that key instead
      // of a display name.
      nameText.text = category != null ? category.displayName.ToString() : GetText("GameUI_RecipesPopup_Categories_All");
    }
    private void OnClick() {
      callback(this);
    }
    public void Pick() {
      highlight.Highlight();
    }
    public void Unpick() {
      highlight.Unhighlight();
    }
    public Rendania.Model.LabelModel GetCategory() {
      return category;
    }
    private void EditorSetUp() {
      this.EnsureComponent<UnityEngine.UI.Button>(button, out button, null, 0);
      this.EnsureComponent<TMPro.TMP_Text>(nameText, out nameText, "Text", 0);
      this.EnsureComponent<Rendania.View.HUD.UIHighlight>(highlight, out highlight, "Highlight", 0);
    }
  }
}
