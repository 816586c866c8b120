/*
 * Tracks which principals currently hold a lock. It stays locked until every holder has released,
 * and a principal counts once however many times it locks.
 */
using System.Collections.Generic;
using Rendania.View;

namespace Rendania
{
    public class Lockable : ILockable
    {
        private readonly List<object> locks = new List<object>();

        public void Lock(object principal)
        {
            if (!locks.Contains(principal))
                locks.Add(principal);
        }

        public void Release(object principal)
        {
            // Releasing a principal that never locked does nothing.
            locks.Remove(principal);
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
    }
}
