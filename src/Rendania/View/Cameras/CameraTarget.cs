/*
 * Lets other code point the camera controller at a transform or map field; the controller glides
 * there until manual input clears the target. Start publishes this instance in the static
 * Targeter, which IsCurrentTarget reads.
 */
using UnityEngine;

namespace Rendania.View.Cameras
{
    public class CameraTarget : GameMB
    {
        public static CameraTarget Targeter;

        [SerializeField]
        private CameraController cameraController;

        void Start()
        {
            Targeter = this;
        }

        public void Focus(Transform target)
        {
            cameraController.target = target;
        }

        public void Focus(Vector2Int field)
        {
            Focus(MapService.Fields.Get(field).transform);
        }

        public void CancelFocus()
        {
            cameraController.target = null;
        }

        public void CancelFocus(Transform target)
        {
            // Clears only if the given transform is still the one being followed, so it doesn't
            // cancel a newer focus.
            if (IsCurrentTarget(target))
                CancelFocus();
        }

        public static bool IsCurrentTarget(Transform target)
        {
            return Targeter.cameraController.target == target;
        }
    }
}
