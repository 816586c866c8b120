/*
 * Shows or hides a world UI panel when a field preview opens or closes. With showOnField set, the
 * panel appears on a playable-field click and hides when the preview closes. Without it, the panel
 * does the opposite.
 */
using UniRx;
using UnityEngine;

namespace Rendania.WorldMap.UI {

public class WorldUIPanel : WorldMB {

    [SerializeField] bool showOnField;
    [SerializeField] AnimatedPanel animatedPanel;

    #region setup

    void Start() {
      PrepareForFieldClicked();
      PrepareForFieldClosed();
    }

    void PrepareForFieldClicked() {
      WorldBlackboardService.OnPlayableFieldClicked
        .Subscribe(OnPlayableFieldClicked)
        .AddTo(this);
    }

    void PrepareForFieldClosed() {
      WorldBlackboardService.OnFieldPreviewClosed
        .Subscribe(OnFieldPreviewClosed)
        .AddTo(this);
    }

    void OnPlayableFieldClicked() {
      if (showOnField) {
        animatedPanel.Show();
        return;
      }

      animatedPanel.Hide();
    }

    #endregion

    void OnFieldPreviewClosed() {
      if (showOnField) {
        animatedPanel.Hide();
        return;
      }

      animatedPanel.Show();

    }

    /// <summary>
    /// Unity calls Reset in the editor, which fills the panel reference from this object.
    /// </summary>
    void Reset() {
      this.EnsureComponent(ref animatedPanel);
    }

}

}
