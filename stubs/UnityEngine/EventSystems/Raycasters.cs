// Stand-in for Unity's event raycasters (BaseRaycaster, Physics2DRaycaster): nothing is hit-tested here; the host
// points at UI objects by name (see UIInput), so a raycaster only holds whether it is enabled.
namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
    }

    public class PhysicsRaycaster : BaseRaycaster
    {
    }

    public class Physics2DRaycaster : PhysicsRaycaster
    {
    }
}
