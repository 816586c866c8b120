/*
 * A click asks the world blackboard for the world menu.
 */
using UniRx;

namespace Rendania.View.Popups
{
  public partial class WorldMenuButton
  {
    private void StartButton() => button.AddCallback(OnClick);

    private void OnClick() => WorldBlackboardService.OnWorldMenuRequested.OnNext(Unit.Default);
  }
}
