/*
 * A named option paired with its cost, used in the embark bonus lists.
 */
using Rendania.Model.Meta;

namespace Rendania.Model.State
{
    public class ConditionPickState
    {
        public string name;
        public int    cost;
    }
}
