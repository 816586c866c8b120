/*
 * Static shortcuts to the app TextsService through MainController's singleton; useDefault selects
 * the fallback-locale texts.
 */
using Rendania.Controller;

namespace Rendania.Services
{
    public static class TextsGatekeeper
    {
        public static string GetText(string key) => MainController.Instance.AppServices.TextsService.GetLocaText(key);

        public static string GetTextByFlag(string key, bool useDefault) =>
            useDefault
                ? MainController.Instance.AppServices.TextsService.GetDefaultLocaText(key)
                : MainController.Instance.AppServices.TextsService.GetLocaText(key);
    }
}
