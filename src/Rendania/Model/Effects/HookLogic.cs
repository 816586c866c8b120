using System;
using Rendania.Services;

namespace Rendania.Model.Effects
{
  // What makes a hooked effect fire: its type picks the monitor that watches the game for it.
  [Serializable]
  public abstract class HookLogic : Serviceable
  {
    /// <summary>
    /// Each subclass returns one fixed type.
    /// </summary>
    public abstract HookLogicType Type { get; }

    public abstract string Description { get; }

    /// <summary>
    /// May return null when the hook has no amount to show.
    /// </summary>
    public abstract string GetAmountText();
  }
}
