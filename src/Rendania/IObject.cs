/*
 * Empty marker interface. Its extension methods return the shared sound manager and sound
 * references and ignore the instance.
 */
using Rendania.Model.Sound;
using Rendania.Sound;

namespace Rendania
{
    public interface IObject
    {
    }

    public static class IObjectExtensions
    {
        public static ISoundsManager GetSoundsManager(this IObject obj) => MB.SoundsManager;
        public static SoundReferences GetSounds(this IObject obj) => MB.Sounds;
    }
}
