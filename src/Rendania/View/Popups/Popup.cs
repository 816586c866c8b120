/*
 * Base class for popups. A show fades in an optional backdrop, slides the content in from above,
 * plays a sound, optionally requests full HUD space and pauses the game, then activates the main
 * parent. Hide reverses this: it unpauses only if this popup paused, releases HUD space, and
 * deactivates the backdrop and main parent. Subclasses choose the main parent and the show sound,
 * and call AnimateShow from their own Show.
 */
using DG.Tweening;
using Rendania.Model.Sound;
using Rendania.Services;
using Rendania.View.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups
{
  public abstract class Popup : GameMB, IHUDView
  {
    [SerializeField] private bool blendClickable = true;
    [SerializeField] private float posAnimDelay = .1f;
    [SerializeField] protected float posAnimDuration = .5f;
    [SerializeField] private Ease posAnimEase = Ease.OutQuint;
    [SerializeField] private Ease blendAnimEase = Ease.OutSine;
    [SerializeField] private float blendAnimSpeed = 3f;
    [SerializeField] private bool autoPause;

    [SerializeField] private Button blendButton;
    [SerializeField] protected RectTransform content;

    [Header("Popup Settings")]
    [SerializeField] private bool requestSpace;

    [Header("Content Anim")]
    [SerializeField] private bool noAnimation;

    [Header("Blend Anim - optional")]
    [SerializeField] private Image blend;

    /// <summary>
    /// True only when this popup itself paused the game, so Hide never unpauses a pause that
    /// something else set.
    /// </summary>
    private bool paused;
    private bool initialPosSaved;
    /// <summary>
    /// Rest Y of the content. It is captured on the first show so that later slides end at the same
    /// spot.
    /// </summary>
    private float initialPosY;

    protected virtual void Start()
    {
      SetUpBlendButton();
    }

    private void SetUpBlendButton()
    {
      if ( blendButton == null )
        return;

      // Clicking the backdrop hides the popup. With no transition it shows no hover tint, and
      // blendClickable decides whether it accepts clicks at all.
      blendButton.OnClickAsObservable().Subscribe(_ => Hide()).AddTo(this);
      blendButton.transition = Selectable.Transition.None;
      blendButton.interactable = blendClickable;
    }

    protected void AnimateShow() => AnimateShow(true);

    protected void AnimateShow(bool playShowAnim)
    {
      RequestSpace();
      AnimateBlend(playShowAnim);
      AnimateContent(playShowAnim);
      PlayShowSound(playShowAnim);
      TryToPause();
      GetMainParent().SetActive(true);
    }

    private void AnimateBlend(bool playShowAnim)
    {
      if ( blend == null )
        return;

      blend.SetActive(true);

      if ( !playShowAnim )
      {
        blend.color = MB.Prefabs.popupBlendColor;
        return;
      }

      // Fades from the initial blend color to the final one in 1/blendAnimSpeed seconds, for
      // example 1/3 s at the default speed of 3.
      blend.color = MB.Prefabs.popupInitialBlendColor;
      blend
        .DOColor(MB.Prefabs.popupBlendColor, 1f / blendAnimSpeed)
        .SetEase(blendAnimEase);
    }

    private void AnimateContent(bool playShowAnim)
    {
      if ( noAnimation )
        return;

      if ( !initialPosSaved )
      {
        initialPosY = content.anchoredPosition.y;
        initialPosSaved = true;
      }

      if ( !playShowAnim )
      {
        // With no show animation, the content snaps straight to its rest position.
        content.SetAnchoredY(initialPosY);
        return;
      }

      // Content starts 1080 units above rest and tweens down. For example, a rest Y of 0 gives a
      // slide from 1080 to 0 over posAnimDuration.
      content.anchoredPosition = new Vector2(content.anchoredPosition.x, initialPosY + 1080f);

      content
        .DOAnchorPosY(initialPosY, posAnimDuration)
        .SetDelay(.01f)
        .SetDelay(posAnimDelay)
        .SetEase(posAnimEase);
    }
    public virtual void Hide()
    {
      TryToUnpause();
      ReleaseSpace();
      blend?.SetActive(false);
      GetMainParent().SetActive(false);
    }

    private void PlayShowSound(bool playShowAnim)
    {
      if ( !playShowAnim )
        return;

      MB.SoundsManager.PlaySoundEffect(GetShowSound());
    }

    protected virtual GameObject GetMainParent() => gameObject;

    protected virtual SoundModel GetShowSound() => MB.Sounds.PopupShow;

    private void TryToPause()
    {
      if ( !autoPause || !GameMB.IsGameActive )
        return;

      paused = !GameMB.TimeScaleService.IsPaused();

      if ( paused )
        GameMB.TimeScaleService.Pause();
    }

    private void TryToUnpause()
    {
      if ( !autoPause || !paused )
        return;

      GameMB.TimeScaleService.Unpause();
    }

    /// <summary>
    /// With the default values this is 0.1 + 0.5 = 0.6 seconds.
    /// </summary>
    protected float GetShowingDuration() => posAnimDelay + posAnimDuration;

    /// <summary>
    /// Reads the main parent's own active flag, not whether it is active in the hierarchy.
    /// </summary>
    protected bool IsShown() => GetMainParent().activeSelf;

    private void RequestSpace()
    {
      if ( requestSpace )
        GameMB.HUDService.RequestSpace(HUDPart.Full, this);
    }

    private void ReleaseSpace()
    {
      if ( requestSpace )
        GameMB.HUDService.ReleaseSpace(HUDPart.Full, this);
    }

    #region IEditorInit

    protected virtual void EditorSetUp()
    {
      this.EnsureComponent(blend, out blend, "Blend");
      this.EnsureComponent(blendButton, out blendButton, "Blend");
      this.EnsureComponent(content, out content, "Content");

      // Leaves the popup hidden after editor setup.
      GetMainParent().SetActive(false);
      blend?.SetActive(false);
    }

    private void EditorShow()
    {
      GetMainParent().SetActive(true);
      blend?.SetActive(true);

      // Outside play mode this only activates the objects; tweens, sound and services run only
      // while playing.
      if ( Application.isPlaying )
        AnimateShow();
    }

    #endregion
  }
}
