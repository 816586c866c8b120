/*
 * A world map button whose setup is deferred through CallWhenMapReady until the map is ready.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups
{
  public partial class WorldMenuButton : WorldMB
  {
    [SerializeField] private Button button;

    private void Start() => CallWhenMapReady(StartButton);

    #region IEditorInit

    private void EditorSetUp() => this.EnsureComponent(button, out button);

    #endregion
  }
}
