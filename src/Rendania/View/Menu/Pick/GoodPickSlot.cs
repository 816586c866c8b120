/*
 * One good card showing the good, its amount and its cost. When off, it is drawn greyscale and its
 * button reports refused clicks instead of OnClick, so the callback given in SetUp is only invoked
 * while the card is on.
 */
using System;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using Rendania.View.HUD;
using Rendania.View.UI;
using TMPro;
using UniRx;
using UnityEngine;

namespace Rendania.View.Menu.Pick
{
	public class GoodPickSlot : MB
	{
		private void Start()
		{
			button.OnClick.Subscribe(_ => OnClick()).AddTo(this);
		}

		public void SetUp(GoodPickState state, bool isOn, Action<GoodPickState> onClicked)
		{
			this.state = state;
			this.onClicked = onClicked;
			this.isOn = isOn;
			SetUpButton();
			SetUpGoodSlot();
			SetUpCost();
			SetAsLast();
			SetActive(true);
		}

		private void SetUpButton()
		{
			button.CanInteract = isOn;
			// A null material makes the image fall back to its default UI material, so cards that
			// are on render in colour.
			goodSlot.GetIcon().material = isOn ? null : Prefabs.UIGreyscaleMaterial;
		}

		private void SetUpGoodSlot()
		{
			// Builds a fresh Good from the pick state's name and amount on every setup.
			goodSlot.SetUp(new Good(state.name, state.amount));
		}

		private void SetUpCost()
		{
			costText.text = state.cost.ToString();
		}

		private void OnClick()
		{
			onClicked(state);
		}

		#region Setup

		private void EditorSetUp()
		{
			EnsureComponent(button, out button);
			EnsureComponent(goodSlot, out goodSlot);
			EnsureComponent(costText, out costText, "CostBadge/Text");
		}

		#endregion

		[SerializeField] GoodSlot goodSlot;
		[SerializeField] TMP_Text costText;
		[SerializeField] ButtonAdv button;

		bool isOn;
		GoodPickState state;
		Action<GoodPickState> onClicked;
	}
}
