/*
 * Recipe limit panel for blight posts, whose limit is one global value held by the blight service
 * and used for both reading and writing. IsLimitLocal always reads false, and its setter discards
 * values.
 */
using Rendania.Model;

namespace Rendania.Buildings.UI
{
  public class BlightPostRecipeLimitPanel : BaseRecipeLimitPanel
  {

    protected override int Limit => GameMB.BlightService.GetBlightPostLimit();
    protected override bool IsLimitLocal { get => false; set { } }

    protected override int GetGlobalLimit()
    {
      return Limit;
    }

    /// <summary>
    /// isLocalChange has no effect, and every change sets the single global blight post limit.
    /// </summary>
    protected override void ChangeBuildingLimit( int amount, bool isLocalChange )
    {
      GameMB.BlightService.SetBlightPostLimit( amount );
    }


    public void SetUp( BlightPost post, BlightPostRecipeState state )
    {
      SetUp();
    }

    protected override string GetLockTooltipDesc()
    {
      return GetText( "GameUI_BlightPost_LimitLocked" );
    }
  }
}
