/*
 * Each physics step moves this transform a fixed fraction, smoothSpeed, of the way to the target
 * plus offset; 8 units away with 0.125, it moves 1 unit.
 */
using UnityEngine;

namespace Rendania.View.Cameras
{
    public class CameraFollow : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset;
        public float smoothSpeed = 0.125f;

        void FixedUpdate()
        {
            Vector3 desiredPosition = target.position + offset;
            Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);
            transform.position = smoothedPosition;
        }

        void Update()
        {

        }
    }
}
