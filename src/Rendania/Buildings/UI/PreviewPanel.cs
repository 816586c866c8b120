using UnityEngine;

namespace Rendania.Buildings.UI
{
  // A panel previewing something picked in the world; only one preview is shown at a time.
  public abstract class PreviewPanel : GameMB
  {
    public static PreviewPanel currentPreview;

    [SerializeField] protected GameObject content;

    protected virtual void Start()
    {
      // Panels that are not the current preview start hidden.
      if (currentPreview != this) SetActive(false);
    }

    protected void SetUp()
    {
      // The previous preview is hidden before this one takes its place.
      if (currentPreview != null && currentPreview != this) currentPreview.Hide();
      currentPreview = this;
      SetActive(true);
    }

    public bool IsActive() => currentPreview == this;

    public virtual void Hide()
    {
      // Only the current preview clears the shared field, so hiding another panel leaves it set.
      if (currentPreview == this) currentPreview = null;
      SetActive(false);
    }

    protected virtual void EditorSetUp()
    {
      this.EnsureComponent(content, out content, "Content");
    }
  }
}
