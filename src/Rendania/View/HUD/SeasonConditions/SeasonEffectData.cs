/*
 * Plain value struct: an effect's name, hostility level, season, and simple flag.
 */
using Rendania.Model;

namespace Rendania.View.HUD.SeasonConditions
{
    public struct SeasonEffectData
    {
        public string name;
        public int hostilityLevel;
        public Season season;
        public bool isSimple;
    }
}
