/*
 * Fits the world-indicator layer to its parent and narrows it while a building panel is open. When
 * the panel opens, the width shrinks by previewPanelOffset and the layer shifts left by half that
 * amount. When it closes, the full width and zero offset come back. A change in UI size refits
 * rect to the parent one frame later. AddTo ties every subscription to this object's lifetime.
 */
using UniRx;
using UnityEngine;

namespace Rendania.View.UI.Indicators
{
    
    public class WorldIndicatorsManager : GameMB
    {
        [SerializeField] private RectTransform rect;
        [SerializeField] private float previewPanelOffset = 500;
        
        private void Start() { PrepareForEvents(); }

        private void PrepareForEvents()
        {
            GameBlackboardService.OnBuildingPanelShown.Subscribe(OnBuildingPanelShown).AddTo(this);
            GameBlackboardService.OnBuildingPanelClosed.Subscribe(OnBuildingPanelClosed).AddTo(this);
            
            MB.ClientPrefsService.UISize.DelayFrame(1).Subscribe(AdjustSize).AddTo(this);
        }

        private void OnBuildingPanelShown()
        {
            // Example: a parent 1920 wide with offset 500 gives width 1420 at anchored x -250,
            // which keeps the right edge in place.
            RectTransform.SetWidth(GetDefaultWidht() - CalculateBuildingPanelOffset());
            RectTransform.SetAnchoredX(-(CalculateBuildingPanelOffset() / 2));
        }

        private float CalculateBuildingPanelOffset() => previewPanelOffset;

        private void OnBuildingPanelClosed()
        {
            RectTransform.SetWidth(GetDefaultWidht());
            RectTransform.SetAnchoredX(0);
        }

        private float GetDefaultWidht() => transform.parent.GetRectTransform().rect.width;

        private void AdjustSize(float uiSize)
        {
            var parent = transform.parent.GetRectTransform().rect;
            rect.sizeDelta = new Vector2(parent.width, parent.height);
        }

        private void EditorSetUp() => this.EnsureComponent(ref rect);
    }
}
