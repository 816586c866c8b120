using UnityEngine;

namespace Rendania.View.Cameras
{
    /// <summary>
    /// Keeps the camera over the map: its position is held within the map's fields (once the map is there).
    /// </summary>
    public class CameraBoundsCalculator
    {
        public Vector3 ClampPosition(Vector3 position)
        {
            // Before the game is active the map may not be there, so the position passes
            // unclamped.
            if (!GameMB.IsGameActive)
                return position;
            var fields = GameMB.MapService.Fields;
            // Height is left alone. x stays in 0..width and z in 0..height, one world unit per
            // field.
            return new Vector3(
                Mathf.Clamp(position.x, 0, fields.width),
                position.y,
                Mathf.Clamp(position.z, 0, fields.height));
        }
    }
}
