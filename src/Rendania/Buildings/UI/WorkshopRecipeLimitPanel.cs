using System;

namespace Rendania.Buildings.UI
{
  // The stored amount of a workshop recipe's product at which the workshop stops producing it: the workshop's own
  // limit once locked (starting from the global one), else the global limit of the good, shared by all workshops.
  public class WorkshopRecipeLimitPanel : BaseRecipeLimitPanel
  {
    private WorkshopRecipeModel model;
    private WorkshopRecipeState state;
    private Action onChanged;

    protected override int Limit => state.isLimitLocal ? state.limit : GetGlobalLimit();

    protected override bool IsLimitLocal
    {
      get => state.isLimitLocal;
      set
      {
        // Only the switch from global to local copies the global limit in, so the shown number
        // doesn't jump; an earlier local value is overwritten.
        if ( value && !state.isLimitLocal )
          state.limit = GetGlobalLimit();
        state.isLimitLocal = value;
      }
    }

    public void SetUp( WorkshopRecipeModel model, WorkshopRecipeState state, Action onChanged )
    {
      this.model = model;
      this.state = state;
      this.onChanged = onChanged;
      SetUp();
    }

    protected override int GetGlobalLimit() => WorkshopsService.GetGlobalLimitFor( model );

    protected override void ChangeBuildingLimit( int amount, bool isLocalChange )
    {
      // A global change affects every workshop producing this good. onChanged runs in both cases.
      if ( isLocalChange )
        state.limit = amount;
      else
        WorkshopsService.SetGlobalLimitFor( model.GetProducedGood(), amount );
      onChanged();
    }
  }
}
