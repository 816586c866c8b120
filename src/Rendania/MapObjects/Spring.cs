namespace Rendania.MapObjects
{
    // A spring on a field; an extractor built over it draws its water.
    public class Spring : MapObject
    {
        public SpringState state;

        public int Id => state.id;
        /// <summary>
        /// Name of the water it gives, read from the saved state.
        /// </summary>
        public string Water => state.water;

        public void SetUp(SpringState state)
        {
            this.state = state;
            SetField(state.field);
        }
    }
}
