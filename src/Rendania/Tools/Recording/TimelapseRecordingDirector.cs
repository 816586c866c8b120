using Rendania.View.Cameras;
using UnityEngine;

namespace Rendania.Tools.Recording
{
    // Moves the game camera by itself for time-lapse recordings (started from the dev console): it orbits the point
    // the camera rig stands on, or flies along its view. The player's camera controls are locked meanwhile.
    public class TimelapseRecordingDirector : GameMB
    {
        /// <summary>
        /// Set by the last Awake and cleared only by that same object, so console commands reach
        /// the live director.
        /// </summary>
        public static TimelapseRecordingDirector instance;

        enum Mode
        {
            None,
            Orbiting,
            Zooming,
        }

        Mode mode;
        Vector3 pivot;
        Vector3 offset;
        float orbitSpeed;
        float zoomSpeed;

        CameraController CameraController => GameController.CameraController;
        Transform CameraTransform => CameraController.CameraTransform;

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        // orbitSpeed: radians per frame around the pivot; zoomSpeed: the share of the distance gained per frame.
        public void StartOrbiting(float offsetX, float offsetY, float offsetZ, float orbitSpeed, float zoomSpeed)
        {
            // The pivot is fixed at start and does not follow the rig afterwards.
            pivot = CameraController.transform.position;
            offset = new Vector3(offsetX, offsetY, offsetZ);
            this.orbitSpeed = orbitSpeed;
            this.zoomSpeed = zoomSpeed;
            Begin(Mode.Orbiting);
        }

        // yaw and pitch turn the camera from its current view; it starts initialHeight above the pivot and moves along
        // its view by speed per frame (negative: away from the pivot).
        public void StartZooming(float yaw, float initialHeight, float pitch, float speed)
        {
            pivot = CameraController.transform.position;
            var angles = CameraTransform.rotation.eulerAngles;
            // Roll is reset to zero.
            CameraTransform.rotation = Quaternion.Euler(angles.x + pitch, angles.y + yaw, 0f);
            CameraTransform.position = pivot + Vector3.up * initialHeight;
            zoomSpeed = speed;
            Begin(Mode.Zooming);
        }

        /// <summary>
        /// The locks are keyed by this director.
        /// </summary>
        void Begin(Mode mode)
        {
            this.mode = mode;
            CameraController.MovementLock.Lock(this);
            CameraController.ZoomLock.Lock(this);
            CameraController.RotationLock.Lock(this);
        }

        /// <summary>
        /// LateUpdate runs after every Update, so this position overrides any set earlier in the
        /// frame.
        /// </summary>
        void LateUpdate()
        {
            switch (mode)
            {
                case Mode.Orbiting:
                    // AngleAxis takes degrees. An orbitSpeed of 0.01 rad turns about 0.57° per
                    // frame, so a full circle takes about 628 frames.
                    offset = Quaternion.AngleAxis(orbitSpeed * Mathf.Rad2Deg, Vector3.up) * offset;
                    // A zoomSpeed of 0.01 grows the distance by 1% per frame and -0.01 shrinks it.
                    // At -1 the offset becomes zero and stays zero.
                    offset *= 1f + zoomSpeed;
                    CameraTransform.position = pivot + offset;
                    CameraTransform.LookAt(pivot);
                    break;
                case Mode.Zooming:
                    CameraTransform.position += CameraTransform.forward * zoomSpeed;
                    break;
            }
        }
    }
}
