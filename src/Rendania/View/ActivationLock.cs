/*
 * Shows the object only while no principal holds a lock on it and hides it as soon as one does.
 */
namespace Rendania.View
{
    public class ActivationLock : LockableMB
    {
        protected override void ValidateLock()
        {
            SetActive(!IsLocked());
        }
    }
}
