using Rendania.Buildings;
using Rendania.Model;
using Newtonsoft.Json;
using Rendania.Model.Sound;
using Rendania.Model.State;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Internal;

namespace Rendania.Buildings 
{
/// <summary>
/// Data of one engine kind: water used per second, sounds, texts and the perks its levels grant.
/// </summary>
[System.Serializable]
public class RainpunkEngineModel
{
    public EngineType type;
    public float waterPerSec;
    public SoundRef upSound;
    public SoundRef downSound;
    public LocaText counterText;
    public LocaText usageText;
    /// <summary>
    /// Highest level the engine can reach.
    /// </summary>
    public int maxLevel = 4;
    public RainpunkEngineLevel[] levels;
}

// The kind of a rainpunk engine; the kinds are set in the engines' data.
public enum EngineType
{
}

[System.Serializable]
public class RainpunkEngineLevel
{
    /// <summary>
    /// Perk granted at the given level.
    /// </summary>
    public BuildingPerkModel perk;
    public int level;
}
}
