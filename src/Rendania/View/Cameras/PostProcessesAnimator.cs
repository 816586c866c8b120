/*
 * Once the game is ready, puts itself under the main camera, plays the season animation now and on
 * each season change, and switches motion blur, depth of field and chromatic aberration on the
 * listed volumes from client preferences.
 */
using Rendania.Model;
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

namespace Rendania.View.Cameras
{
    public class PostProcessesAnimator : GameMB
    {
        [SerializeField]
        private Animator animator;

        [SerializeField]
        private Volume[] volumes;

        void Start()
        {
            CallWhenGameReady(SetUp);
        }

        private void SetUp()
        {
            AttachToCamera();
            AnimateSeason(CalendarService.Season);
            CalendarService.OnSeasonChanged.Subscribe(AnimateSeason);
            PrepareForOptions();
        }

        private void PrepareForOptions()
        {
            MB.ClientPrefsService.MotionBlur.Subscribe(AdjustMotionBlur).AddTo(this);
            MB.ClientPrefsService.DeapthOfField.Subscribe(AdjustDeapthOfField).AddTo(this);
            MB.ClientPrefsService.ChromaticAberration.Subscribe(AdjustChromaticAberration).AddTo(this);
        }

        private void AttachToCamera()
        {
            // false keeps the current local position, rotation and scale, so the object sits at
            // that offset from the camera rather than keeping its world placement.
            transform.SetParent(GameController.MainCamera.transform, false);
        }

        private void AnimateSeason(Season season)
        {
            // The trigger name is the season's enum name, so the animator needs a trigger with
            // each exact name.
            animator.SetTrigger(season.ToString());
        }

        private void AdjustMotionBlur(bool isOn)
        {
            AdjustEffect<MotionBlur>(isOn);
        }

        private void AdjustDeapthOfField(bool isOn)
        {
            AdjustEffect<DepthOfField>(isOn);
        }

        private void AdjustChromaticAberration(bool isOn)
        {
            AdjustEffect<ChromaticAberration>(isOn);
        }

        private void AdjustEffect<T>(bool active) where T : VolumeComponent
        {
            foreach (Volume volume in volumes)
            {
                // Volumes whose profile lacks the effect are skipped; the flag is set on each one
                // that has it.
                volume.profile.TryGet<T>(out T effect);

                if (effect != null)
                    effect.active = active;
            }
        }

        void EditorSetUp()
        {
            EnsureArray(volumes, out volumes);
        }
    }
}
