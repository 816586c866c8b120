/*
 * Switches between the world view and the capital view with an animated transition. Clicking the
 * capital triggers the animation, locks input and zooms the camera in; after hideWorldDelay it
 * swaps the world object for the capital object. Closing reverses this: after showWorldDelay the
 * world returns, the zoom-out is awaited, and only then is input released, so input stays locked
 * for the whole visit.
 */
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;

namespace Rendania.WorldMap.Controllers
{
  public class WorldTransitionController : WorldMB
  {
    [SerializeField]
    GameObject worldParent;

    [SerializeField] GameObject capitalParent;

    [Header("Animations")]
    [SerializeField] float zoomPos = -5f;
    [SerializeField] float hideWorldDelay = 1f;
    [SerializeField] float showWorldDelay = 1f;

    [SerializeField] Animator transitionAnimator;

    void Start()
    {
      PrepareForEvents();
      // Makes sure the game starts with the world shown, the capital hidden, and OnWorldEnabled
      // raised.
      EnableWorld();
    }

    void PrepareForEvents()
    {
      WorldBlackboardService.OnCapitalFieldClicked
        .Subscribe(ShowCapital)
        .AddTo(this);

      WorldBlackboardService.OnCapitalClosed
        .Subscribe(CloseCapital)
        .AddTo(this);
    }

    void ShowCapital() => ShowCapitalAsync().Forget();
    async UniTask ShowCapitalAsync()
    {
      Animate();
      MB.InputService.LockInput(this);
      // The zoom is not awaited, so it runs alongside the delay.
      WorldController.CameraController.ZoomIn(GetZoomPos()).Forget();
      // The destroy token ends the wait if this object is destroyed, and the view swap is then
      // skipped.
      await Tasks.DelaySec(hideWorldDelay, GetDestroyToken(), true);
      EnableCapital();
    }

    void CloseCapital() => HideCapitalAsync().Forget();

    async UniTask HideCapitalAsync()
    {
      Animate();
      await Tasks.DelaySec(showWorldDelay, GetDestroyToken(), true);
      EnableWorld();
      await WorldController.CameraController.ZoomOut();
      // Releases the lock taken with the same owner in ShowCapitalAsync.
      MB.InputService.ReleaseInput(this);
    }

    void EnableWorld()
    {
      capitalParent.SetActive(false);
      worldParent.SetActive(true);
      WorldBlackboardService.OnWorldEnabled.OnNext();
    }
    void EnableCapital()
    {
      worldParent.SetActive(false);
      capitalParent.SetActive(true);
      WorldBlackboardService.OnCapitalEnabled.OnNext();
    }

    void Animate() => transitionAnimator.SetTrigger("Transition");

    Vector3 GetZoomPos() => new Vector3(0, 0, zoomPos);

    void EditorSetUp()
    {
      this.EnsureComponent(worldParent, out worldParent, "World", 1);
      this.EnsureComponent(capitalParent, out capitalParent, "Capital", 1);
      this.EnsureComponent(transitionAnimator, out transitionAnimator, "TransitionCanvas/TransitionOverlay");
    }
  }
}
