/*
 * Offers achievement unlocks by a list of ids and wishlisting, alongside an IsReady flag.
 */
using System.Collections.Generic;

namespace Rendania.Services
{
    public interface IPlatformService : IService
    {
        bool IsReady { get; }

        void UnlockAchievements(List<string> achievementIds);
        void Wishlist();
    }
}
