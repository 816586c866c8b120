// Stand-in for the Input System's interactions (UnityEngine.InputSystem.Interactions): the game imports the namespace
// and names none of them (its bindings name interactions as text), so one type keeps the namespace.
namespace UnityEngine.InputSystem.Interactions
{
    public class HoldInteraction
    {
        public float duration;
        public float pressPoint;
    }
}
