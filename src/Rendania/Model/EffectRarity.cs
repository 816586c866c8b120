/*
 * Effect rarity tiers, with None as the default zero and Altar last.
 */
namespace Rendania.Model
{
    public enum EffectRarity
    {
        None,
        Common,
        Uncommon,
        Rare,
        Epic,
        Legendary,
        Mythic,
        Altar,
    }
}
