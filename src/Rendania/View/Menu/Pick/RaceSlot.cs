/*
 * Race icon with a villager count, or an unknown-race icon with its counter hidden. Its highlight
 * is exposed so the caravan card can light it together with the card.
 */
using Rendania.Model;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Menu.Pick
{
	public class RaceSlot : WorldMB
	{
		public UIHighlight Highlight => highlight;

		public void SetUp(RaceModel race, int amount)
		{
			icon.sprite = race.roundIcon;
			counter.text = amount.ToString();
			// Shows the counter's parent again, since SetUpUnknown may have hidden it on an
			// earlier use of this slot.
			counter.SetParentActive(true);
			SetActive(true);
		}

		public void SetUpUnknown()
		{
			icon.sprite = MB.Prefabs.raceUnknownRoundIcon;
			counter.SetParentActive(false);
		}

		#region Setup

		private void EditorSetUp()
		{
			EnsureComponent(icon, out icon);
			EnsureComponent(counter, out counter, "CounterBG/Counter");
		}

		#endregion

		[SerializeField] Image icon;
		[SerializeField] TMP_Text counter;
		[SerializeField] UIHighlight highlight;
	}
}
