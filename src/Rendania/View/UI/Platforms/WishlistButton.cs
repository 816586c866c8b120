/*
 * Forwards clicks on its button to the platform service's Wishlist call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Platforms
{
    public class WishlistButton : MB
    {
        [SerializeField] private Button button;

        private void Wishlist() { MB.PlatformService.Wishlist(); }

        private void Start() { button.onClick.AddListener(Wishlist); }
    }
}
