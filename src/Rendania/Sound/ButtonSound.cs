/*
 * Adds UI sounds to a Button and a TMP_Dropdown. ButtonSound plays the click sound through
 * SoundsManager on each click, and a mouseover sound on pointer enter when playMouseoverSound is
 * set. DropdownSound plays the same click sound whenever the dropdown's value changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Rendania.Sound {
	[DisallowMultipleComponent]
	public class ButtonSound : MB, IPointerEnterHandler {

		public Button button;
		public bool playMouseoverSound;

		private float lastEnabledTime;

		public void Start() {
			this.button.onClick.AddListener(MB.SoundsManager.PlayButtonSound);
		}

		private void OnEnable() {
			this.lastEnabledTime = Time.unscaledTime;
		}

		void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) {
			// Mouseover is ignored for 0.1 s of unscaled time after the component is enabled, so a
			// button that appears under the cursor stays silent.
			if (!playMouseoverSound || Time.unscaledTime < lastEnabledTime + 0.1f)
				return;

			if (!button.enabled)
				return;

			if (!button.interactable)
				return;

			MB.SoundsManager.PlayButtonMouseoverSound();
			button.OnPointerEnter(eventData);
		}

		private void Reset() {
			this.EnsureComponent(this.button, out button);
		}

	}

	[DisallowMultipleComponent]
	public class DropdownSound : MB {

		public TMP_Dropdown dropdown;

		public void Start() {
			this.dropdown.onValueChanged.AddListener(PlayButtonSound);
		}

		private void PlayButtonSound(int index) {
			MB.SoundsManager.PlayButtonSound();
		}

		private void Reset() {
			this.EnsureComponent(this.dropdown, out dropdown);
		}

	}
}
