/*
 * Saved record of one offered option: model name, variant, first sighting, failure.
 */
namespace Rendania.Model.Orders
{
    public class OrderPickState
    {
        public string model;
        public int setIndex;
        public float firstSeenTime;
        public bool failed;
    }
}
