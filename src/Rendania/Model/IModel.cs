/*
 * Contract for models that report whether they are currently active.
 */
namespace Rendania.Model
{
    public interface IModel
    {
        bool IsActive { get; }
    }
}
