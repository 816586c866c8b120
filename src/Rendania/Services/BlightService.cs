/*
 * Tracks blight cysts and their activation, and drains the main hearth every frame. An
 * every-update subscription runs CorruptHearth, which takes CalculateFrameCorruption: active cysts
 * times the corruption per cyst times the frame delta, or zero while cysts are inactive or in
 * their transition. Activation is counted by owner names in the saved state. The first owner
 * starts it and stamps the time, and deactivation waits until it is requested and no owners
 * remain. New cysts fill the buildings nearest the source first.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // The blight: cysts grow on the buildings (spreading from their source to its nearest buildings) and, while their
    // activators last (after a transition), they corrupt the hearth. The blight posts burn them with their fuel,
    // kept in the main storage up to the posts' limit.
    public class BlightService : GameService, IBlightService
    {
        public Subject<Unit> OnCystsActivation { get; } = new Subject<Unit>();
        public Subject<Unit> OnCystsDeactivation { get; } = new Subject<Unit>();

        BlightActivationState State => Serviceable.StateService.BlightActivation;
        BlightConfig Config => Serviceable.Settings.blightConfig;
        List<BuildingBlight> Blights => Serviceable.BuildingsService.BuildingsBlights;

        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.StateService,
        };

        protected override UniTask OnLoading()
        {
            // The update subscription starts only after all services load, since it reads the
            // buildings, effects and game time services.
            AddServicesLoadingCallback(() => Serviceable.RXService.EveryUpdate().Subscribe(_ => CorruptHearth()).AddTo(destroyDisposables));
            return base.OnLoading();
        }

        public void SetBlightPostLimit(int amount) => State.blightPostLimit = amount;

        public int GetBlightPostLimit() => State.blightPostLimit;

        // CYSTS

        public int GetGlobalActiveCysts() => Blights.Sum(b => b.GetActiveCysts());

        public int CountGlobalFreeCysts() => Blights.Sum(b => b.CountFreeCysts());

        public void AddCysts(Building source, int cysts)
        {
            foreach (var cyst in Spread(source, cysts, Blights).ToList())
                Serviceable.GameBlackboardService.OnBlightCystSpawned.OnNext(cyst);
        }

        // the cysts of a removed building grow on the buildings nearest to it
        public void TransferCysts(Building source, int cysts) => Spread(source, cysts, Blights.Where(b => b.Building != source)).ToList();

        /// <summary>
        /// The sequence is lazy: Take stops after the requested count, so spawning on a building
        /// stops once enough cysts are made. Nothing spawns until the caller enumerates it, which
        /// is what the ToList calls do. Example: 5 cysts, 3 free on the nearest building and 4 on
        /// the next, puts 3 and 2.
        /// </summary>
        IEnumerable<BlightCyst> Spread(Building source, int cysts, IEnumerable<BuildingBlight> blights) =>
            blights.OrderBy(b => Vector3.Distance(b.Building.Center, source.Center))
                .SelectMany(SpawnAll)
                .Take(cysts);

        IEnumerable<BlightCyst> SpawnAll(BuildingBlight blight)
        {
            // Spawning on one building goes on until SpawnCyst returns null.
            for (var cyst = blight.SpawnCyst(); cyst != null; cyst = blight.SpawnCyst())
                yield return cyst;
        }

        // ACTIVATION

        public void AddCystsActivator(string owner)
        {
            // Every activator registers its owner, but only the first one starts activation and
            // stamps the time, so a later one does not restart the transition.
            State.activationOwners.Add(owner);
            if (State.active)
                return;

            State.active = true;
            State.lastActivationTime = Serviceable.GameTime;
            OnCystsActivation.OnNext(Unit.Default);
        }

        public void RemoveCystsActivator(string owner, bool deactivate)
        {
            State.activationOwners.Remove(owner);
            // With deactivate false, the owner is only unregistered, and the cysts stay active
            // even when no owners remain.
            if (!deactivate || !State.active || State.activationOwners.Count > 0)
                return;

            State.active = false;
            OnCystsDeactivation.OnNext(Unit.Default);
        }

        public bool AreCystsActive() => State.active;

        public float GetLastActivationTime() => State.lastActivationTime;

        public bool IsActivationTransition() => State.active && GetTransitionTimeLeft() > 0f;

        /// <summary>
        /// Example: transitionDuration 30 and activation at 100 leave 10 seconds at time 120, and 0
        /// rather than -5 at time 135.
        /// </summary>
        public float GetTransitionTimeLeft() => Mathf.Max(0f, State.lastActivationTime + Config.transitionDuration - Serviceable.GameTime);

        // CORRUPTION

        public float GetCorruptionPerSec(int cysts) => cysts * Serviceable.EffectsService.GetCorruptionPerCyst();

        public float GetCorruptionPerMin(int cysts) => GetCorruptionPerSec(cysts) * 60f;

        public float GetCorruptionPerSec(BuildingBlight blight) => GetCorruptionPerSec(blight.GetActiveCysts());

        public float GetCorruptionPerMin(BuildingBlight blight) => GetCorruptionPerMin(blight.GetActiveCysts());

        public float GetGlobalCorruptionPerSec() => GetCorruptionPerSec(GetGlobalActiveCysts());

        public float GetGlobalCorruptionPerMin() => GetCorruptionPerMin(GetGlobalActiveCysts());

        // the hearth is corrupted while the cysts are active, once their transition is over
        public float CalculateFrameCorruption() =>
            AreCystsActive() && !IsActivationTransition() ? GetGlobalCorruptionPerSec() * Serviceable.GameTimeService.DeltaTime : 0f;

        // the main hearth takes the frame's corruption until it is wholly corrupted
        void CorruptHearth()
        {
            var corruption = CalculateFrameCorruption();
            if (corruption <= 0f)
                return;

            var hearth = Serviceable.BuildingsService.GetMainHearth();
            if (hearth.IsCorrupted())
                return;

            // Corruption is capped at the hearth's max HP. The event and corruptionEffect fire on
            // the frame it becomes corrupted, and later frames return at the check above.
            hearth.state.corruption = Mathf.Min(hearth.state.corruption + corruption, Serviceable.EffectsService.GetHearthMaxHP());
            if (hearth.IsCorrupted())
            {
                Serviceable.GameBlackboardService.OnHearthCorrupted.OnNext(hearth);
                Config.corruptionEffect.Apply();
            }
        }

        public bool IsCorruptionPredicted() => GetGlobalActiveCysts() > 0;

        // the part of the hearth's health that the cysts there are would corrupt over a storm
        public float GetPredictedPercentageCorruption() =>
            GetGlobalCorruptionPerSec() * Serviceable.CalendarService.GetDuration(Season.Storm) / Serviceable.EffectsService.GetHearthMaxHP();
    }
}
