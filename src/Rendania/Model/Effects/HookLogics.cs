using System;
using UnityEngine;

namespace Rendania.Model.Effects
{
  // Fires every given seconds of game time.
  [Serializable]
  public class GameTimePassedHook : HookLogic
  {
    /// <summary>
    /// Shown as a minutes and seconds timer; the default of 60 is one minute.
    /// </summary>
    public float seconds = 60f;

    public override HookLogicType Type => HookLogicType.GameTimePassed;
    /// <summary>
    /// The description embeds the same text GetAmountText shows.
    /// </summary>
    public override string Description => GetText("Hook_GameTimePassed_Desc", GetAmountText());
    public override string GetAmountText() => RichTextService.GetMinSecTimer(seconds);
  }

  // Fires each time the given season comes.
  [Serializable]
  public class SeasonChangeHook : HookLogic
  {
    public Season season;

    public override HookLogicType Type => HookLogicType.SeasonChange;
    public override string Description => GetText("Hook_SeasonChange_Desc", season.Localize());
    public override string GetAmountText() => season.Localize();
  }

  // Fires for each level the hostility rises to.
  [Serializable]
  public class HostilityLevelChangedHook : HookLogic
  {
    public override HookLogicType Type => HookLogicType.HostilityLevelChangedHook;
    public override string Description => GetText("Hook_HostilityLevelChanged_Desc");
    /// <summary>
    /// This hook has no amount, so it returns null.
    /// </summary>
    public override string GetAmountText() => null;
  }

  // Fires for every given number of glades discovered.
  [Serializable]
  public class GladeDiscoveredHook : HookLogic
  {
    /// <summary>
    /// The default of 1 counts every glade.
    /// </summary>
    public int amount = 1;

    public override HookLogicType Type => HookLogicType.GladeDiscovered;
    public override string Description => GetText("Hook_GladeDiscovered_Desc", amount);
    public override string GetAmountText() => amount.ToString();
  }

  // Fires for every given number of blight cysts burned.
  [Serializable]
  public class CystRemovedHook : HookLogic
  {
    /// <summary>
    /// The default of 1 counts every cyst.
    /// </summary>
    public int amount = 1;

    public override HookLogicType Type => HookLogicType.CystRemoved;
    public override string Description => GetText("Hook_CystRemoved_Desc", amount);
    public override string GetAmountText() => amount.ToString();
  }

  // Fired once for every given number of villagers in the settlement: as many times as there are such groups.
  [Serializable]
  public class VillagersAmountHook : HookLogic
  {
    public int amount = 10;

    public override HookLogicType Type => HookLogicType.VillagersAmount;
    public override string Description => GetText("Hook_VillagersAmount_Desc", amount);
    public override string GetAmountText() => amount.ToString();
  }
}
