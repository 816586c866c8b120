/*
 * Captures the world position and rotation of each tracked transform at Start and, when the reset
 * input fires, puts them back, moves the camera controller to the world origin and notifies
 * rotation listeners.
 */
using Rendania.Model;
using UnityEngine;
using UnityEngine.InputSystem.Interactions;

namespace Rendania.View.Cameras
{
    public class CameraReseter : GameMB
    {
        [SerializeField]
        private Transform[] toTrack;

        private Vector3[] positions;
        private Quaternion[] rotations;

        void Start()
        {
            CacheTransform();
        }

        private void CacheTransform()
        {
            // Both arrays are sized and indexed in step with toTrack.
            positions = new Vector3[toTrack.Length];
            rotations = new Quaternion[toTrack.Length];

            for (int i = 0; i < toTrack.Length; i++)
            {
                positions[i] = toTrack[i].position;
                rotations[i] = toTrack[i].rotation;
            }
        }

        void Update()
        {
            if (MB.InputService.WasTriggered(MB.InputConfig.CameraReset))
                Reset();
        }

        public void Reset()
        {
            for (int i = 0; i < toTrack.Length; i++)
            {
                toTrack[i].position = positions[i];
                toTrack[i].rotation = rotations[i];
            }

            GameController.CameraController.transform.position = StateService.World.origin.ToWorld();
            // Raised because the restored rotations change the view without going through the
            // controller's Rotate.
            GameBlackboardService.OnCameraRotated.OnNext(GameController.CameraController.CameraTransform);
        }
    }
}
