/*
 * Tracks one production run as progress from 0 to 1, moved forward by the time passed since the
 * last update.
 */
using Rendania.Model;
using Rendania.Model.State;
using Newtonsoft.Json;
using Rendania.Buildings;
using Rendania;
using Rendania.Services;
using Rendania.Buildings.UI;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Buildings
{
public class ProductionState
{
    public int worker;
    public string recipe;

    public int multiplier;

    //Timer
    public float startTime;
    public float rawDuration;

    //Production
    public float progress;
    public float lastUpdate;

    /// <summary>
    /// A run that starts at time 0 reads as not started.
    /// </summary>
    public bool WasStarted => startTime > 0;

    public bool IsFinished => progress >= 1;

    public void SetAsStarted(float startTime, float rawDuration)
    {
        this.startTime = startTime;
        this.rawDuration = rawDuration;
        lastUpdate = startTime;
    }

    /// <summary>
    /// Adds elapsed time over rawDuration, scaled by ratio and clamped to 1. For example,
    /// rawDuration 10, lastUpdate 2, time 4 and ratio 1.5 give 2 × 0.1 × 1.5 = 0.3.
    /// </summary>
    public void Update(float time, float ratio)
    {
        var rate = 1f / rawDuration;
        var delta = time - lastUpdate;
        progress = Mathf.Clamp01(progress + delta * rate * ratio);
        lastUpdate = time;
    }

    public bool IsProductionFinished() => IsFinished;
}
}
