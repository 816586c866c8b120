/*
 * Pairs a value of type T with an integer Weight.
 */
namespace Rendania.Model
{
    public interface IWeightable<T>
    {
        int Weight { get; }
        T Value { get; }
    }
}
