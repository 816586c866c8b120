/*
 * Takes notice of a closed popup; the lifecycle members come from IService.
 */
namespace Rendania.Services
{
    using Rendania.View.Popups;

    public interface IPopupsService : IService
    {
        void PopupClosed(Popup popup);
    }
}
