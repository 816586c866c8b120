/*
 * Contract with a single Back method for objects treated as backable.
 */
namespace Rendania
{
    public interface IBackable
    {
        void Back();
    }
}
