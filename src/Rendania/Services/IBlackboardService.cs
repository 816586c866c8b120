/*
 * Shared UI state and requests: ReactiveProperty slots for the decision popup, overlay camera,
 * main canvas and global time scale, and Subjects for popup requests and closings, previews,
 * reports, wiki topics and Twitch options. A UniRx ReactiveProperty hands its current value to
 * each new subscriber, so late listeners still get the camera or canvas. A Subject passes on only
 * values pushed after subscribing, so a request sent before anyone listens is missed.
 */
using Rendania.Buildings;
using Rendania.Controller;
using Rendania.Model.Configs;
using Rendania.View;
using Rendania.View.HUD;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IBlackboardService : IService
    {
        ReactiveProperty<DecisionPopup> DecisionPopup { get; }
        ReactiveProperty<Camera> OverlayCamera { get; }
        ReactiveProperty<Canvas> MainCanvas { get; }
        ReactiveProperty<float> GlobalTimeScale { get; }

        Subject<bool> GoalsPopupRequested { get; }
        Subject<Unit> GoalsPopupClosed { get; }
        Subject<Model.Meta.MetaRewardModel[]> MetaRewardsPopupRequested { get; }
        Subject<Unit> MetaRewardsPopupShown { get; }
        Subject<Unit> MetaRewardsPopupClosed { get; }
        Subject<LevelUpPopupRequest> LevelUpPopupRequested { get; }
        Subject<Unit> WikiPopupRequested { get; }
        Subject<Unit> ProfilesPopupRequested { get; }
        Subject<BuildingModel> OnBuildingPreviewRequested { get; }
        Subject<UserReportCommand> UserReportRequested { get; }
        Subject<Unit> RoadmapPopupRequested { get; }
        Subject<Unit> TutorialTooltipClosed { get; }
        Subject<WikiTopic> WikiTopicRequested { get; }
        Subject<Unit> UpdatesPopupRequested { get; }
        Subject<Unit> TwitchOptionsEnabled { get; }
        Subject<Unit> TwitchOptionsDisabled { get; }
    }
}
