/*
 * Season-related enums plus the read-only contract of an effect bound to one season, with its
 * kind, names, description, icon, sign and hostility level.
 */
using Rendania.Model.Meta;
using UnityEngine;

namespace Rendania.Model
{
    public enum SeasonEffectType
    {
        SimplePerk,
        SimpleNonPerk,
        Conditional
    }

    public enum Season
    {
        Drizzle,
        Clearance,
        Storm
    }

    /// <summary>
    /// Four quarters, valued zero to three.
    /// </summary>
    public enum SeasonQuarter
    {
        First,
        Second,
        Third,
        Fourth
    }

    public interface ISeasonalEffectModel
    {
        SeasonEffectType Type { get; }
        string Name { get; }
        bool IsPositive { get; }
        int HostilityLevel { get; }
        string DisplayName { get; }
        string Description { get; }
        Sprite Icon { get; }
        Season Season { get; }
    }
}
