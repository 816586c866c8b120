/*
 * Component that runs the Quantum Console in a scene. Once the controller is ready and debug mode
 * is on, it shows the console only for internal debug builds and toggles it on the dev console key
 * each frame. While the console is active it locks game input, and during a game also camera
 * movement and zoom, releasing them when the console closes.
 */
using QFSW.QC;
using UniRx;
using UnityEngine;

namespace Rendania.Tools.Runtime
{
    public class QuantumConsoleInputLocker : GameMB
    {
        [SerializeField] QuantumConsole console;
        [SerializeField] Canvas canvas;

        void Start() => CallWhenControllerReady(SetUp);

        void SetUp()
        {
            if (!IsDebugMode)
                return;

            canvas.enabled = Controller.Build.InternalDebug;
            console.enabled = Controller.Build.InternalDebug;

            // AddTo ties the subscription to this component, so it is disposed with it.
            MB.RXService.EveryUpdate().Subscribe(_ => SelfUpdate()).AddTo(this);
        }

        void OnEnable()
        {
            if (!IsDebugMode || console == null)
                return;

            // Paired with the removal in OnDisable so handlers are not added twice when the
            // component is enabled again.
            console.OnActivate += LockInput;
            console.OnDeactivate += ReleaseInput;
        }

        void OnDisable()
        {
            if (!IsDebugMode || console == null)
                return;

            console.OnActivate -= LockInput;
            console.OnDeactivate -= ReleaseInput;
        }

        void LockInput()
        {
            // The component itself is the lock owner, so ReleaseInput passes the same object to
            // release it.
            MB.InputService.LockInput(this);
            if (!IsGameActive)
                return;

            GameController.CameraController.MovementLock.Lock(this);
            GameController.CameraController.ZoomLock.Lock(this);
        }

        void ReleaseInput()
        {
            MB.InputService.ReleaseInput(this);
            if (!IsGameActive)
                return;

            GameController.CameraController.MovementLock.Release(this);
            GameController.CameraController.ZoomLock.Release(this);
        }

        void SelfUpdate()
        {
            // The true argument fills the slot that ScreenshotMaker feeds from ignoreInputLock, so
            // the key is read even while LockInput holds input.
            if (MB.InputService.WasTriggered(MB.InputConfig.DevConsole, true))
            {
                SwitchConsole();
            }
        }

        void SwitchConsole()
        {
            console.Toggle();
        }

        void Reset()
        {
            // Unity calls Reset in the editor when the component is added or reset. It fills both
            // references from the same GameObject.
            console = GetComponent<QuantumConsole>();
            canvas = GetComponent<Canvas>();
        }
    }
}
