/*
 * Empty marker interface that declares no members for implementers.
 */
namespace Rendania
{
    public interface ITooltip
    {
    }
}
