/*
 * Cinemachine virtual cameras that film a target for a recording. A caller hands Shoot a target
 * transform and a completion callback. The base class then points the camera at the target and
 * raises its priority, and the subclass's OnShoot decides what to film. A shot ends through Cut,
 * which drops the priority, lets the subclass clean up and runs the callback. The random-animation
 * helper calls Cut by itself once its clip has played. The villager operator picks a villager and,
 * on every frame while shooting, moves the shared target transform onto it.
 */
using Cinemachine;
using Cysharp.Threading.Tasks;
using Rendania.Services;
using System;
using System.Linq;
using UnityEngine;

namespace Rendania.Tools.Recording
{
    public class CameraOperatorAnimsHandle : MonoBehaviour
    {
        public void CutTrigger()
        {
        }
    }

    /// <summary>
    /// Holds one shot at a time: each Shoot overwrites target and onCompleted, and isShooting gates
    /// both Update and Cut.
    /// </summary>
    public abstract class CameraOperator : GameMB
    {
        [SerializeField]
        bool lookAtTarget = true;
        [SerializeField]
        Animator animator;
        public bool isActive = true;
        [SerializeField]
        CinemachineVirtualCamera virtualCamera;

        Transform target;
        Action onCompleted;
        /// <summary>
        /// True from Shoot until the first Cut; a second Cut is ignored, so onCompleted runs at
        /// most once per shot.
        /// </summary>
        bool isShooting;
        Randomizer<AnimationClip> animsRandomizer = new();

        public abstract RecordingTarget Target { get; }

        protected abstract void OnShoot();
        protected abstract void OnCut();

        public abstract bool CanShoot();

        /// <summary>
        /// Counts the clips in the animator's controller, which is the same pool GetRandomAnimation
        /// draws from.
        /// </summary>
        public int AnimationsCount => animator.runtimeAnimatorController.animationClips.Length;

        protected virtual void OnUpdate()
        {
        }

        public void Shoot(Transform target, Action onCompleted)
        {
            this.target = target;
            this.onCompleted = onCompleted;
            isShooting = true;
            SetTarget(target);
            PrepareCamera();
            // The subclass hook runs last, after Follow, LookAt and priority are set, so it can
            // pick its own subject or start an animation with the camera already prepared.
            OnShoot();
        }

        protected void SetTarget(Transform target)
        {
            virtualCamera.Follow = target;
            // With lookAtTarget off, the camera still follows the target but is not told to aim at
            // it.
            virtualCamera.LookAt = lookAtTarget ? target : null;
        }

        void PrepareCamera()
        {
            // Cinemachine makes the highest-priority virtual camera live, so 1 lifts this operator
            // over cameras left at 0; ResetCamera sets it back to 0 on Cut.
            virtualCamera.Priority = 1;
        }

        void ResetCamera()
        {
            virtualCamera.Priority = 0;
        }

        /// <summary>
        /// Moves the transform that was passed to Shoot and that the camera follows, not the camera
        /// itself.
        /// </summary>
        protected void MoveTargetTo(Vector3 pos)
            => target.position = pos;

        public void Cut()
        {
            // Cut can come from PlayAnimationAsync and from outside callers; returning here keeps
            // a late call from resetting priority or firing the callback a second time.
            if (!isShooting)
            {
                return;
            }

            isShooting = false;
            ResetCamera();
            OnCut();
            CompleteShot();
        }

        void CompleteShot()
            => onCompleted();

        protected void PlayRandomAnimation()
            => PlayAnimationAsync(GetRandomAnimation()).Forget();

        async UniTaskVoid PlayAnimationAsync(AnimationClip anim)
        {
            if (DebugModes.DeepLogs)
            {
                Log.Info($"[Rec] {GetType().Name} PLAY {anim.name}");
            }
            // The state is addressed by the clip's name on the base layer, so each clip needs a
            // base-layer state with the same name.
            animator.Play($"Base Layer.{anim.name}");
            // Waits 10% past the clip's length before cutting, e.g. a 4 s clip cuts after 4.4 s;
            // the destroy token ends the wait if this object is destroyed.
            await Tasks.DelaySec(anim.length * 1.1f, GetDestroyToken());
            if (DebugModes.DeepLogs)
            {
                Log.Info($"[Rec] {GetType().Name} CUT {anim.name}");
            }
            Cut();
        }

        AnimationClip GetRandomAnimation()
            => animsRandomizer.GetRandomFrom(animator.runtimeAnimatorController.animationClips);

        protected string GetRandomFrom(string[] anims)
            => anims.RandomElement();

        void Update()
        {
            // OnUpdate runs only between Shoot and Cut.
            if (isShooting)
            {
                OnUpdate();
            }
        }

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(animator, out animator);
            this.EnsureComponent(virtualCamera, out virtualCamera);
        }
    }

    public class FollowRandomVillagerOperator : CameraOperator
    {
        [SerializeField]
        bool includeIdle = false;

        Transform toFollow;

        public override RecordingTarget Target => RecordingTarget.Villager;

        protected override void OnShoot()
        {
            // Picked once per shot; OnUpdate then keeps the camera target on it.
            toFollow = GetVillagerToRecord();
            PlayRandomAnimation();
        }

        protected override void OnCut()
        {
        }

        protected override void OnUpdate()
        {
            // Nothing has been picked before the first shot, so there is nothing to track yet.
            if (toFollow == null)
            {
                return;
            }

            MoveTargetTo(toFollow.position);
        }

        Transform GetVillagerToRecord()
        {
            try
            {
                // An open villager panel wins over a random pick, so the shot films the villager
                // currently being inspected.
                if (Characters.UI.VillagerPanel.current)
                {
                    return Characters.UI.VillagerPanel.current.transform;
                }

                return GetRandom();
            } catch
            {
                // If anything in the try throws, the pick falls back to all villagers and ignores
                // the includeIdle filter.
                return VillagersService.Villagers.Values.ToArray().RandomElement().transform;
            }
            
        }

        /// <summary>
        /// Without includeIdle, only villagers for which IsReadyForTasks is false are candidates.
        /// </summary>
        Transform GetRandom()
            => VillagersService.Villagers.Values
                               .Where(v => includeIdle || !v.IsReadyForTasks())
                               .ToArray()
                               .RandomElement().transform;

        /// <summary>
        /// A shot is allowed only at normal game speed or faster, and only when at least one
        /// villager passes the same filter that GetRandom uses.
        /// </summary>
        public override bool CanShoot()
            => TimeScaleService.Scale.Value >= 1f
               && VillagersService.Villagers.Values
                                  .Count(v => includeIdle || !v.IsReadyForTasks()) > 0;
    }
}
