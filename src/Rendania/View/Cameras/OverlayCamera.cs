using UnityEngine;

namespace Rendania.View.Cameras
{
    // The camera that draws the UI over the scene, known to the others through the blackboard while it is enabled.
    [RequireComponent(typeof(Camera))]
    public class OverlayCamera : MB
    {
        private void OnEnable()
        {
            // When several overlay cameras exist, the one enabled last wins.
            BlackboardService.OverlayCamera.Value = GetComponent<Camera>();
        }

        private void OnDisable()
        {
            // The slot is cleared only if it still holds this camera, so disabling an older one
            // keeps the newer one.
            if (BlackboardService.OverlayCamera.Value == GetComponent<Camera>())
                BlackboardService.OverlayCamera.Value = null;
        }
    }
}
