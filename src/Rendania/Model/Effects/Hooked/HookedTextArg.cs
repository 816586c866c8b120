/*
 * Resolves one argument of a hooked effect's description text. GetArg chooses what to read from
 * type. Each helper then chooses the list named by source (hooks, instantEffects or hookedEffects)
 * and reads the element at sourceIndex. For example, source InstantEffect, sourceIndex 1 and type
 * Amount return instantEffects[1].GetAmountText(). An unknown type or source throws
 * NotImplementedException, and an index past the end of the chosen list throws from the indexer.
 */
using System;

namespace Rendania.Model.Effects.Hooked
{
  [Serializable]
  public class HookedTextArg
  {
    public SourceType source;
    /// <summary>
    /// Position within the list chosen by source; it must be valid for that list.
    /// </summary>
    public int sourceIndex;
    public TextArgType type;

    public string GetArg(HookedEffectModel effect)
    {
      switch (type)
      {
        case TextArgType.Amount: return GetFromAmount(effect);
        case TextArgType.Description: return GetFromDescription(effect);
        case TextArgType.DisplayName: return GetFromDisplayName(effect);
        case TextArgType.RawAmount: return GetFromRawAmount(effect);
        // The four nested kinds pass a fixed index from 0 to 3 to the chosen effect's own
        // description arguments.
        case TextArgType.NestedArg0: return GetNestedArg(effect, 0);
        case TextArgType.NestedArg1: return GetNestedArg(effect, 1);
        case TextArgType.NestedArg2: return GetNestedArg(effect, 2);
        case TextArgType.NestedArg3: return GetNestedArg(effect, 3);
        default: throw new NotImplementedException(type.ToString());
      }
    }

    public string GetFromAmount(HookedEffectModel effect)
    {
      switch (source)
      {
        case SourceType.Hook: return effect.hooks[sourceIndex].GetAmountText();
        case SourceType.InstantEffect: return effect.instantEffects[sourceIndex].GetAmountText();
        case SourceType.HookedEffect: return effect.hookedEffects[sourceIndex].GetAmountText();
        default: throw new NotImplementedException(type.ToString());
      }
    }

    public string GetFromRawAmount(HookedEffectModel effect)
    {
      switch (source)
      {
        // For hooks, the raw case reads the same GetAmountText as the Amount case.
        case SourceType.Hook: return effect.hooks[sourceIndex].GetAmountText();
        case SourceType.InstantEffect: return effect.instantEffects[sourceIndex].GetRawAmountText();
        case SourceType.HookedEffect: return effect.hookedEffects[sourceIndex].GetRawAmountText();
        default: throw new NotImplementedException(type.ToString());
      }
    }

    public string GetFromDescription(HookedEffectModel effect)
    {
      switch (source)
      {
        case SourceType.Hook: return effect.hooks[sourceIndex].Description;
        case SourceType.InstantEffect: return effect.instantEffects[sourceIndex].Description;
        case SourceType.HookedEffect: return effect.hookedEffects[sourceIndex].Description;
        default: throw new NotImplementedException(type.ToString());
      }
    }

    public string GetFromDisplayName(HookedEffectModel effect)
    {
      switch (source)
      {
        case SourceType.Hook: return effect.hooks[sourceIndex].Description;
        case SourceType.InstantEffect: return effect.instantEffects[sourceIndex].DisplayName;
        case SourceType.HookedEffect: return effect.hookedEffects[sourceIndex].DisplayName;
        default: throw new NotImplementedException(type.ToString());
      }
    }

    public string GetNestedArg(HookedEffectModel effect, int index)
    {
      // Only effects expose nested description arguments; a Hook source reaches the default case
      // and throws.
      switch (source)
      {
        case SourceType.InstantEffect: return effect.instantEffects[sourceIndex].GetDescriptionArgument(index);
        case SourceType.HookedEffect: return effect.hookedEffects[sourceIndex].GetDescriptionArgument(index);
        default: throw new NotImplementedException(type.ToString());
      }
    }
  }
}
