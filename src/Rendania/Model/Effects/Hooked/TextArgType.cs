/*
 * Text argument kinds for hooked effects; unlike the Effects enum, this one includes DisplayName.
 */
namespace Rendania.Model.Effects.Hooked
{
    public enum TextArgType
    {
        Amount,
        Description,
        DisplayName,
        RawAmount,
        NestedArg0,
        NestedArg1,
        NestedArg2,
        NestedArg3,
    }
}
