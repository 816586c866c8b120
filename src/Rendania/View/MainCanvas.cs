using UnityEngine;

namespace Rendania.View
{
    // The canvas of the HUD, known to the others through the blackboard (they hide it and place world tooltips on it);
    // it stays known while hidden, so that it can be shown again.
    [RequireComponent(typeof(Canvas))]
    public class MainCanvas : MB
    {
        private void OnEnable()
        {
            BlackboardService.MainCanvas.Value = GetComponent<Canvas>();
        }

        private void OnDestroy()
        {
            // Clears only if this canvas is still the one registered, so a canvas registered later
            // is kept.
            if (BlackboardService.MainCanvas.Value == GetComponent<Canvas>())
                BlackboardService.MainCanvas.Value = null;
        }
    }
}
