/*
 * A view contract with a single Hide call.
 */
namespace Rendania.View.UI
{
    public interface IHUDView
    {
        void Hide();
    }
}
