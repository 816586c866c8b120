/*
 * Button whose clicks are split by its own CanInteract flag rather than Unity's interactable.
 * Allowed clicks play the click sound and emit OnClick, and refused clicks play the failed sound
 * and emit OnFailedClick. Sound references set in the inspector replace the default sounds.
 */
using Rendania.Model.Sound;
using Rendania.Sound;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.UI
{
	public class ButtonAdv : Button, IObject
	{
		public bool CanInteract
		{
			get => canInteract;
			set => canInteract = value;
		}

		public Subject<Unit> OnClick { get; } = new();
		public Subject<Unit> OnFailedClick { get; } = new();

		/// <summary>
		/// The base method is not called, so the inherited onClick event does not fire on pointer
		/// clicks; listeners must use OnClick or OnFailedClick.
		/// </summary>
		public override void OnPointerClick(PointerEventData eventData)
		{
			if (canInteract)
				OnInteracted();
			else
				OnInteractionFailed();
		}

		private void OnInteracted()
		{
			PlayClickSound();
			OnClick.OnNext(Unit.Default);
		}

		private void OnInteractionFailed()
		{
			PlayClickFailedSound();
			OnFailedClick.OnNext(Unit.Default);
		}

		private void PlayClickSound()
		{
			if (overrideClickSound != null)
			{
				// Each click takes the next entry of the override reference.
				this.GetSoundsManager().PlaySoundEffect(overrideClickSound.GetNext());
			}
			else
			{
				this.GetSoundsManager().PlaySoundEffect(this.GetSounds().ButtonClick);
			}
		}

		private void PlayClickFailedSound()
		{
			if (overrideFailedClickSound != null)
			{
				this.GetSoundsManager().PlaySoundEffect(overrideFailedClickSound.GetNext());
			}
			else
			{
				this.GetSoundsManager().PlaySoundEffect(this.GetSounds().FailedClick);
			}
		}

		[SerializeField] SoundRef overrideClickSound;
		[SerializeField] SoundRef overrideFailedClickSound;

		/// <summary>
		/// Starts false, so a button refuses clicks until CanInteract is set to true.
		/// </summary>
		bool canInteract;
	}
}
