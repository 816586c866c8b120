using System;

namespace Rendania.Model.Effects
{
  [Serializable]
  public abstract class HookLogic
  {
    public abstract string Description { get; }

    public abstract string GetAmountText();
  }
}
