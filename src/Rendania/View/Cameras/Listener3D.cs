/*
 * Slides this transform from its starting local position to its parent's origin as the
 * controller's zoomFactor goes from 0 to 1.
 */
using UnityEngine;

namespace Rendania.View.Cameras
{
    public class Listener3D : GameMB
    {
        private Vector3 initialpos;

        void Start()
        {
            initialpos = transform.localPosition;
        }

        void Update()
        {
            transform.localPosition = Vector3.Lerp(initialpos, Vector3.zero, GameController.CameraController.zoomFactor);
        }
    }
}
