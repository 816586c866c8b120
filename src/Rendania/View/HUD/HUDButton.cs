/*
 * An abstract base for HUD buttons sends clicks to the subclass's Click and pulses a highlight
 * color while the button is shown. Start builds one endless tween that Show restarts and Hide
 * pauses, so Show and Hide rely on Start having run first.
 */
using DG.Tweening;
using Rendania.Buildings.UI;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Rendania.View.HUD
{
	public abstract class HUDButton : GameMB
	{
		[Header("Animation")]
		[SerializeField] float animSpeed = 1f;
		[SerializeField] Ease animEase = Ease.Linear;
		[SerializeField] Color highlightStart = Color.white;
		[SerializeField] Color highlightEnd = Color.white;

		[SerializeField] Image highlight;
		[SerializeField] Button button;

		Tween tween;

		protected abstract void Click();

		protected virtual void Start()
		{
			StartButton();
			CreateHighlight();
		}

		void StartButton()
		{
			button.OnClickAsObservable().Subscribe(_ => Click())
				.AddTo(this);
		}

		public virtual void Show()
		{
			ShowHighlight();

			SetActive(true);
		}

		void ShowHighlight()
		{
			tween.Restart();
		}

		public virtual void Hide()
		{
			tween.Pause();

			SetActive(false);
		}

		void CreateHighlight()
		{
			highlight.color = highlightStart;
			// The duration is 1 / animSpeed, so animSpeed 2 gives a 0.5 s half-cycle; -1 loops
			// forever, and Yoyo runs from start to end color and back.
			tween = highlight.DOColor(highlightEnd, 1 / animSpeed)
				.SetLoops(-1, LoopType.Yoyo)
				.SetEase(animEase);
		}

		protected virtual void EditorSetUp()
		{
			this.EnsureComponent<Button>(button, out button);
			this.EnsureComponent<Image>(highlight, out highlight, "Highlight");
		}
	}
}
