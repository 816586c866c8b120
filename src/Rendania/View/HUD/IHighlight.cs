/*
 * Lets an element be highlighted and unhighlighted on request.
 */
namespace Rendania.View.HUD
{
    public interface IHighlight
    {
        void Highlight();
        void Unhighlight();
    }
}
