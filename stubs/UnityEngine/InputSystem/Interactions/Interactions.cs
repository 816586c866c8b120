// Stand-in for the Input System's interactions that the game's bindings name (Hold, MultiTap, Press).
namespace UnityEngine.InputSystem.Interactions
{
    public class HoldInteraction
    {
        public float duration;
        public float pressPoint;
    }

    public class MultiTapInteraction
    {
        public float tapTime;
        public float tapDelay;
        public int tapCount = 2;
        public float pressPoint;
    }

    public class PressInteraction
    {
        public float pressPoint;
    }
}
