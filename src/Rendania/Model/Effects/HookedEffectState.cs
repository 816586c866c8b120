/*
 * Saved progress of one hooked effect: the model's name and one fresh HookState per hook, at the
 * same index as the model's hooks. The private constructor is the one Newtonsoft.Json uses when
 * loading.
 */
using Newtonsoft.Json;

namespace Rendania.Model.Effects
{
  public class HookedEffectState
  {
    public string model;
    public HookState[] hooks;

    [JsonConstructor]
    HookedEffectState() { }

    public HookedEffectState(HookedEffectModel model)
    {
      this.model = model.Name;
      hooks = new HookState[model.hooks.Length];

      for (int i = 0; i < hooks.Length; i++)
        hooks[i] = new HookState();
    }
  }

  public class HookState
  {
    public int firedAmount;
    // how far the hook has got towards its next firing
    public int progress;
    public float progressFloat;
  }
}
