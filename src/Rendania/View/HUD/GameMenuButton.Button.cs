/*
 * A click publishes a game menu request on the blackboard.
 */
using UniRx;

namespace Rendania.View.HUD
{
    public partial class GameMenuButton
    {
        void StartButton() => button.AddCallback(OnClick);

        void OnClick() => GameBlackboardService.OnGameMenuRequested.OnNext(Unit.Default);
    }
}
