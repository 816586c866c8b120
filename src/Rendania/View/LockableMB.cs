/*
 * Gives a component a lock held by principal objects: it counts as locked while any principal
 * holds it. Lock ignores a principal that is already present, so a single Release frees that
 * principal, and each Lock or Release calls ValidateLock so subclasses can react.
 */
using System;
using System.Collections.Generic;

namespace Rendania.View
{
    public abstract class LockableMB : GameMB, ILockable
    {
        private readonly List<object> locks = new List<object>();

        public void Lock(object principal)
        {
            if (locks.Contains(principal))
                return;

            if (DebugModes.DeepLogs)
                LogInfo($"Lock {principal}");

            locks.Add(principal);
            ValidateLock();
        }

        public virtual void Release(object principal)
        {
            if (DebugModes.DeepLogs)
                LogInfo($"Release {principal}");

            // Releasing a principal that holds no lock removes nothing, but ValidateLock still
            // runs.
            locks.Remove(principal);
            ValidateLock();
        }

        public void SwitchLock(object principal, bool shouldLock)
        {
            if (shouldLock)
                Lock(principal);
            else
                Release(principal);
        }

        public bool IsLocked()
        {
            return locks.Count > 0;
        }

        protected void ResetLock()
        {
            // Clears every principal without calling ValidateLock, so subclasses are not notified.
            locks.Clear();
        }

        protected virtual void ValidateLock()
        {
        }
    }
}
