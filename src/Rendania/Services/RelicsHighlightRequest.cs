using Rendania.Model;

namespace Rendania.Services
{
    // A request to highlight relics on the map (sent through the relics service): the glade events of a label, or
    // any (the dangerous ones only, if asked).
    public class RelicsHighlightRequest
    {
        /// <summary>
        /// null matches any label.
        /// </summary>
        public LabelModel label;
        public bool dangerousOnly;
    }
}
