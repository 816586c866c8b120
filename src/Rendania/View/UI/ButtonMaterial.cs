/*
 * Keeps an image's sprite and material in step with the pointer state and with a plain Unity
 * Button's interactable flag. It works with any Button, and changes of the flag are detected by
 * comparing it each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.UI
{
	public class ButtonMaterial : MB, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
	{
		public void OnPointerEnter(PointerEventData eventData)
		{
			if (!interactable)
				return;

			// Ignored while not interactable, so hovering never hides the non-interactable look.
			image.sprite = mouseOverSprite;
			image.material = mouseOverMaterial;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			if (!interactable)
				return;
			
			image.sprite = defaultSprite;
			image.material = defaultMaterial;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (!interactable)
				return;

			image.sprite = clickedSprite;
			image.material = clickedMaterial;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (!interactable)
				return;
			
			// Returns to the default look even if the pointer is still over the button, so the
			// hover look comes back only on the next enter.
			image.sprite = defaultSprite;
			image.material = defaultMaterial;
		}

		private void Update()
		{
			if (button == null)
				return;

			// Only a change of Button.interactable reapplies a look, so pointer-driven looks are
			// not overwritten every frame.
			if (button.interactable == interactable)
				return;

			SetInteractable(button.interactable);
		}

		private void SetInteractable(bool interactable)
		{
			this.interactable = interactable;
			// Becoming interactable again always shows the default look, even if the pointer is
			// over the button.
			if (interactable)
			{
				image.sprite = defaultSprite;
				image.material = defaultMaterial;
			}
			else
			{
				image.sprite = nonInteractableSprite;
				image.material = nonInteractableMaterial;
			}
		}

		private void OnDisable()
		{
			// Clears a pressed or hovered look when the object is hidden; the null event is never
			// read.
			OnPointerUp(null);
		}

		#region Setup

		private void EditorSetUp()
		{
			EnsureComponent(image, out image);
			EnsureComponent(button, out button);
			if (image == null)
			{
				// Used when EnsureComponent found no image, taking the target graphic of the
				// Button on the same object.
				image = GetComponent<Button>()?.image;
			}
		}

		private void Reset()
		{
			EditorSetUp();
		}

		#endregion

		[SerializeField] Image image;
		[SerializeField] Button button;

		[Header("Manual Refs")]
		[SerializeField] Sprite defaultSprite;
		[SerializeField] Sprite clickedSprite;
		[SerializeField] Sprite mouseOverSprite;
		[SerializeField] Sprite nonInteractableSprite;
		[SerializeField] Material defaultMaterial;
		[SerializeField] Material clickedMaterial;
		[SerializeField] Material mouseOverMaterial;
		[SerializeField] Material nonInteractableMaterial;

		/// <summary>
		/// Starts true, so a button that begins non-interactable gets its greyed look on the first
		/// Update.
		/// </summary>
		bool interactable = true;
	}
}
