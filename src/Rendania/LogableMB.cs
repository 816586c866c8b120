/*
 * Abstract subclass of GameMB with no members of its own.
 */
namespace Rendania
{
    public abstract class LogableMB : GameMB
    {
    }
}
