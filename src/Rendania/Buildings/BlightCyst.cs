/*
 * Shows one blight cyst on a building. SetUp stores the CystState and mirrors its active flag onto
 * the object. Activate and Burn later change that same state in place. The animator's IsActive
 * flag follows the blight service's global cyst state, not this cyst's own flag. Start ties the
 * service's open and close streams and the blackboard's blight material to this object's lifetime.
 */
using Cysharp.Threading.Tasks;
using Rendania.MapObjects;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings
{
public class BlightCyst : GameMB {
  [SerializeField] Animator animator;
  [SerializeField] Transform animHook;
  [SerializeField] Renderer[] meshes;

  CystState state;

  public bool IsActive => state.active;

  void Start() {
    GameMB.BlightService.OnCystsActivation
          .WhenActive(this)
          .Subscribe(_ => OnActivation())
          .AddTo(this);
    GameMB.BlightService.OnCystsDeactivation
          .WhenActive(this)
          .Subscribe(_ => OnDeactivation())
          .AddTo(this);
    GameMB.GameBlackboardService.BlightMaterial
          .Subscribe(SetMaterial)
          .AddTo(this);
  }

  public void SetUp(CystState state) {
    this.state = state;

    SetActive(state.active);

    if (state.active) {
      SetUpAnimation();
    }
  }

  public void Activate() {
    state.active = true;

    SetActive(true);
    SetUpAnimation();
  }

  public void Burn() {
    state.active = false;

    SetActive(false);
  }

  public void AnimateRemoval() => SetActive(false);

  void OnActivation() => AnimateOpen().Forget();

  void OnDeactivation() => AnimateClose();

  async UniTask AnimateOpen() {
    // Each cyst opens after its own random delay from the configured range. The destroy token
    // cancels the wait if the object is destroyed first.
    await Tasks.DelaySec(MB.Settings.blightConfig.cystAnimationDelayRange.Random(), GetDestroyToken());
    animator.SetBool("IsActive", true);
  }

  void AnimateClose() => animator.SetBool("IsActive", false);

  void SetUpAnimation() => animator.SetBool("IsActive", GameMB.BlightService.AreCystsActive());

  void SetMaterial(Material material) {
    foreach (var mesh in meshes) {
      mesh.sharedMaterial = material;
    }
  }

  /// <summary>
  /// Falls back to the building's construction hook when the cyst's own hook is off the map or on a
  /// tile that can't be traversed.
  /// </summary>
  public Pose GetAnimHook(Building building) => IsReachable(animHook)
                                                    ? animHook.GetPose()
                                                    : building.GetHookFor(AnimHookType.Construction);

  bool IsReachable(Transform hook) {
    return GameMB.MapService.InBounds(hook.position) &&
           GameMB.MapService.IsTraversable(hook.position.ToGrid());
  }

  void OnEnable() {
    // State stays null until SetUp runs, so an enable before SetUp leaves the animator untouched.
    if (state != null) {
      SetUpAnimation();
    }
  }

  void EditorSetUp() {
    this.EnsureComponent(ref animator, "Cyst");
    this.EnsureComponent(ref animHook, "AnimHook");
    this.EnsureArray(ref meshes);
  }
}
}
