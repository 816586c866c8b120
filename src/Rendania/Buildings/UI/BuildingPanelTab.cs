/*
 * A tab that reports its own clicks through the callback given in SetUp. SetUp has to run before
 * the first click, otherwise OnClick has no callback to invoke. Pick and Unpick tween the content
 * height to pickedHeight or unpickedHeight with the configured ease, and toggle the activation
 * locks on the extra objects.
 */
using System;
using DG.Tweening;
using Rendania.View;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
  public class BuildingPanelTab : GameMB
  {
    [SerializeField] RectTransform content;
    [SerializeField] Button button;
    [Header("Manual Refs")]
    [SerializeField] ActivationLock[] toEnable;
    [Header("Anim Settings")]
    [SerializeField] float animDuration = 1f;
    [SerializeField] float pickedHeight;
    [SerializeField] float unpickedHeight;
    [SerializeField] Ease easing = Ease.OutBack;

    Action<BuildingPanelTab> callback;

    void Start()
    {
      button.AddCallback(OnClick);
    }

    public void SetUp(Action<BuildingPanelTab> callback)
    {
      this.callback = callback;
      // A newly set up tab starts unpicked and visible.
      SwitchContent(false);
      SetActive(true);
    }

    public void Pick()
    {
      content.DOSizeDelta(new Vector2(content.sizeDelta.x, pickedHeight), animDuration).SetEase(easing);
      SwitchContent(true);
    }

    public void Unpick()
    {
      content.DOSizeDelta(new Vector2(content.sizeDelta.x, unpickedHeight), animDuration).SetEase(easing);
      SwitchContent(false);
    }

    void SwitchContent(bool isPicked)
    {
      // This tab is the lock owner. It locks each object while unpicked and releases its lock when
      // picked.
      foreach (ActivationLock e in toEnable)
        e.SwitchLock(this, !isPicked);
    }

    void OnClick() => callback.Invoke(this);

    void EditorSetUp()
    {
      this.EnsureComponent(content, out content, "Content");
      this.EnsureComponent(button, out button);
    }
  }
}
