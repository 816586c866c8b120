/*
 * Locking that takes a caller-given principal object, with release, switch and locked-state query.
 */
namespace Rendania.View
{
    public interface ILockable
    {
        void Lock(object principal);
        void Release(object principal);
        void SwitchLock(object principal, bool shouldLock);
        bool IsLocked();
    }
}
