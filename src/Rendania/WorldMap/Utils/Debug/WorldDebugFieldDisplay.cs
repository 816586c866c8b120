/*
 * Debug text showing the grid coordinates of the field under the pointer. It is wired up only in
 * debug mode. In that mode it registers SelfUpdate to show or hide the text per the WorldMap debug
 * flag, and rewrites the text whenever the pointer moves onto a field.
 */
using UnityEngine;
using TMPro;
using UniRx;
using Rendania.Model;

namespace Rendania.WorldMap.Utils.Debug
{
    public class WorldDebugFieldDisplay : WorldMB
    {
        [Header("Refs")]
        [SerializeField] private TMP_Text text;

        void Start()
        {
            // Outside debug mode nothing is registered, so the text keeps the hidden state that
            // editor setup gave it.
            if (!MB.IsDebugMode) { return; }

            SetUpUpdate(SelfUpdate);
            PrepareForEvents();
        }

        private void PrepareForEvents()
        {
            WorldBlackboardService.OnPointerMovedOnField
                .Subscribe(UpdateText)
                .AddTo(this);
        }

        private void SelfUpdate()
        {
            text.SetActive(DebugModes.WorldMap);
        }

        private void UpdateText(Vector3Int field)
        {
            // Vector3Int.ToString gives text such as "(3, 5, 0)".
            text.text = field.ToString();
        }

        #region Editor
        private void EditorSetUp()
        {
            this.EnsureComponent(text, out text, "Text");
            text.SetActive(false);
        }
        #endregion
    }
}
