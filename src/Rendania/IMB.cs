/*
 * Empty marker interface that adds no members or behavior.
 */
namespace Rendania
{
    public interface IMB
    {
    }
}
