/*
 * Pairs a value of type T with a float Chance.
 */
namespace Rendania.Model
{
    public interface IDrop<T>
    {
        float Chance { get; }
        T Value { get; }
    }
}
