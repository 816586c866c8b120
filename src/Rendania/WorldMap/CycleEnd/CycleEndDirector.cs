/*
 * Plays the world map's end-of-cycle sequence when the blackboard requests it, and restores the
 * map when the ending is reported over. The sequence hides the overlay camera and locks input,
 * camera movement and zoom. It then plays a start sound, forces the zoom and waits for the camera
 * to reach a target position. Next it announces the playable start, plays the timeline, waits a
 * fixed time and finally raises CycleEnded. RestoreMap only re-enables the UI and input, and runs
 * when another party raises CycleEndingEnded.
 */
using System;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Playables;
using UniRx;

namespace Rendania.WorldMap.CycleEnd
{
    public class CycleEndDirector : WorldMB
    {
        [SerializeField] private Vector3 targetCameraPos = new Vector3(0, -2, 0);
        [SerializeField] private float cameraMoveDuration = 2f;
        [SerializeField] private PlayableDirector playable;
        /// <summary>
        /// Seconds waited after starting the playable before CycleEnded is raised. This comes from
        /// the inspector value, not from the playable's own duration.
        /// </summary>
        [SerializeField] private float timeToResetMap = 9.15f;
        
        void Start()
        {
            PrepareForEvents();
        }

        private void PrepareForEvents()
        {
            WorldBlackboardService.CycleEndAnimationRequested
                .Subscribe(_ => Play())
                .AddTo(this);

            WorldBlackboardService.CycleEndingEnded
                .Subscribe(_ => RestoreMap())
                .AddTo(this);
        }

        private void Play()
        {
            // Forget starts the async sequence without the event subscriber awaiting it.
            AnimateEnd().Forget();
        }

        private async UniTaskVoid AnimateEnd()
        {
            SwitchUI(false);
            SwitchInput(false);
            PlayInitialSound();
            ZoomCamera();
            
            await MoveCamera();
            // Raised only after the camera has arrived, so listeners react just as the timeline
            // begins.
            DispatchPlayableStartEvent();
            await ExecutePlayable();
            
            EndCycle();
        }

        private void RestoreMap()
        {
            SwitchUI(true);
            SwitchInput(true);
        }

        private async UniTask ExecutePlayable()
        {
            playable.Play();
            // The delay receives this object's destroy token together with the configured seconds.
            await Tasks.DelaySec(timeToResetMap, GetDestroyToken(), true);
        }

        private void DispatchPlayableStartEvent()
        {
            WorldBlackboardService.CycleEndingPlayableStarted.OnNext();
        }

        private void EndCycle()
        {
            WorldBlackboardService.CycleEnded.OnNext();
        }

        private void SwitchUI(bool isOn)
        {
            MB.BlackboardService.OverlayCamera.Value.enabled = isOn;
        }

        private void SwitchInput(bool isOn)
        {
            // The flag is inverted: each lock is owned by this component and engaged when isOn is
            // false. The matching call from RestoreMap therefore releases the same locks.
            MB.InputService.SwitchInput(this, !isOn);
            WorldController.CameraController.MovementLock.SwitchLock(this, !isOn);
            WorldController.CameraController.ZoomLock.SwitchLock(this, !isOn);
        }

        private UniTask MoveCamera()
        {
            return WorldController.CameraController.MoveTo(targetCameraPos, Ease.InOutSine, cameraMoveDuration);
        }

        private void ZoomCamera()
        {
            WorldController.CameraController.ForceSetZoom(0.8f);
        }

        private void PlayInitialSound()
        {
            MB.SoundsManager.PlaySoundEffect(MB.Sounds.CycleEndStart);
        }

        #region Editor
        private void EditorSetUp()
        {
            this.EnsureComponent(playable, out playable);
        }
        #endregion
    }
}
