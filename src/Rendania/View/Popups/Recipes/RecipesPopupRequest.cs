/*
 * Payload for a recipes popup request; the one-argument constructor leaves good null, which is the
 * form RecipesPopupButton sends.
 */
using Rendania.Model;

namespace Rendania.View.Popups.Recipes
{
    public struct RecipesPopupRequest
    {
        public GoodModel good;
        public bool playShowAnim;

        public RecipesPopupRequest(bool playShowAnim)
        {
            good = null;
            this.playShowAnim = playShowAnim;
        }
        
        public RecipesPopupRequest(GoodModel good, bool playShowAnim)
        {
            this.good = good;
            this.playShowAnim = playShowAnim;
        }
    }
}
