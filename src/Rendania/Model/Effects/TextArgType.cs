/*
 * Lacks DisplayName, so its later members sit one lower than those in Hooked.TextArgType.
 */
namespace Rendania.Model.Effects
{
    public enum TextArgType
    {
        Amount,
        Description,
        RawAmount,
        NestedArg0,
        NestedArg1,
        NestedArg2,
        NestedArg3,
    }
}
