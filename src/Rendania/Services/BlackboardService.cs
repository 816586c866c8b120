/*
 * Holds shared reactive values and event streams that other game code pushes into and subscribes
 * to, so a sender and its listeners never need a reference to each other. The ReactiveProperty
 * members keep a current value that a new subscriber receives straight away, while the Subject
 * members only relay values sent after someone subscribes. Nothing in this class emits on its own;
 * every value comes from outside callers.
 */
using Rendania.Buildings;
using Rendania.Controller;
using Rendania.Model.Configs;
using Rendania.View;
using Rendania.View.HUD;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
	/// <summary>
	/// The place for simple events and reactive properties 
	/// </summary>
	public class BlackboardService : Service, IBlackboardService {
		public ReactiveProperty<DecisionPopup> DecisionPopup { get; } = new ReactiveProperty<DecisionPopup>();
		public ReactiveProperty<Camera> OverlayCamera { get; } = new ReactiveProperty<Camera>();
		public ReactiveProperty<Canvas> MainCanvas { get; } = new ReactiveProperty<Canvas>();
		/// <summary>
		/// Seeded with Unity's Time.timeScale at the moment the service is constructed; later
		/// changes to Time.timeScale show up here only if a caller sets this property.
		/// </summary>
		public ReactiveProperty<float> GlobalTimeScale { get; } = new ReactiveProperty<float>(Time.timeScale);

		/// <summary>
		/// Unlike the Unit-typed popup requests, this one carries a bool chosen by the sender.
		/// </summary>
		public Subject<bool> GoalsPopupRequested { get; } = new Subject<bool>();
		public Subject<Unit> GoalsPopupClosed { get; } = new Subject<Unit>();
		public Subject<Model.Meta.MetaRewardModel[]> MetaRewardsPopupRequested { get; } = new Subject<Model.Meta.MetaRewardModel[]>();
		public Subject<Unit> MetaRewardsPopupShown { get; } = new Subject<Unit>();
		public Subject<Unit> MetaRewardsPopupClosed { get; } = new Subject<Unit>();
		public Subject<Unit> WikiPopupRequested { get; } = new Subject<Unit>();
		public Subject<Unit> ProfilesPopupRequested { get; } = new Subject<Unit>();
		public Subject<Unit> RoadmapPopupRequested { get; } = new Subject<Unit>();
		public Subject<LevelUpPopupRequest> LevelUpPopupRequested { get; } = new Subject<LevelUpPopupRequest>();
		public Subject<BuildingModel> OnBuildingPreviewRequested { get; } = new Subject<BuildingModel>();
		public Subject<UserReportCommand> UserReportRequested { get; } = new Subject<UserReportCommand>();
		public Subject<Unit> TutorialTooltipClosed { get; } = new Subject<Unit>();
		public Subject<WikiTopic> WikiTopicRequested { get; } = new Subject<WikiTopic>();
		public Subject<Unit> UpdatesPopupRequested { get; } = new Subject<Unit>();
		public Subject<Unit> TwitchOptionsEnabled { get; } = new Subject<Unit>();
		public Subject<Unit> TwitchOptionsDisabled { get; } = new Subject<Unit>();
	}
}
