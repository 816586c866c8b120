namespace Rendania.Services
{
    // A request to highlight relics on the map (sent through the relics service).
    public class RelicsHighlightRequest
    {
    }
}
