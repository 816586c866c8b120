/*
 * Slides a panel in and out with DOTween. The anchored position it has on first use is kept as the
 * shown spot, and hiding moves it by hiddenOffset before it is deactivated.
 */
using DG.Tweening;
using UnityEngine;

namespace Rendania.WorldMap.UI {

public class AnimatedPanel : MB {

    [SerializeField] Vector2 hiddenOffset = new Vector2(0, -300);
    [SerializeField] float duration = .5f;
    [SerializeField] Ease showEase = Ease.OutQuint;
    [SerializeField] Ease hideEase = Ease.InQuint;

    Vector2 shownPos;
    bool shownPosSaved;
    Tween tween;

    public void Show() {
      SaveShownPos();
      // Killing the running tween lets Show interrupt a half-finished hide, so that hide's
      // OnComplete cannot deactivate the panel just shown.
      tween?.Kill();

      // An inactive panel starts from the hidden spot so that it slides in.
      if (!ActiveSelf)
        RectTransform.anchoredPosition = shownPos + hiddenOffset;

      SetActive(true);
      tween = RectTransform.DOAnchorPos(shownPos, duration).SetEase(showEase);
    }

    public void Hide() {
      SaveShownPos();
      tween?.Kill();

      if (!ActiveSelf)
        return;

      tween = RectTransform.DOAnchorPos(shownPos + hiddenOffset, duration)
        .SetEase(hideEase)
        .OnComplete(() => SetActive(false));
    }

    void SaveShownPos() {
      if (shownPosSaved)
        return;

      shownPos = RectTransform.anchoredPosition;
      shownPosSaved = true;
    }

}

}
