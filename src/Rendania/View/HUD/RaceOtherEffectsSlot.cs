/*
 * The slot summarises a race's resolve effects counted as "other", in the positive or negative
 * category chosen by positiveCategory. SetUp stores the race and an anchor, refreshes and
 * activates the slot, and Update then refreshes the text and icon every frame. Hovering moves the
 * shared tooltip to the anchor and shows it for the race and category.
 */
using System.Linq;
using Rendania.Characters.UI;
using Rendania.Model;
using Rendania.Services;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
	public class RaceOtherEffectsSlot : GameMB, IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField] TMP_Text impactText;
		[SerializeField] Image icon;
		[SerializeField] ResolveOtherEffectsTooltip tooltip;
		[SerializeField] bool positiveCategory;

		RaceModel race;
		/// <summary>
		/// Position the tooltip is moved to before it is shown.
		/// </summary>
		Transform topEdgeAnchor;

		public void SetUp(RaceModel race, Transform topEdgeAnchor)
		{
			this.race = race;
			this.topEdgeAnchor = topEdgeAnchor;

			Update();

			SetActive(true);
		}

		void Update()
		{
			UpdateTexts();
			AdjustToAmount(GetOthersAmount());
		}

		void UpdateTexts()
		{
			impactText.text = RichTextService.GetFormatedCounter(
				ResolveService.GetOthersImpact(race.Name, positiveCategory), false);
		}

		/// <summary>
		/// With no matching effects the icon is greyscale and the impact text is hidden, whatever
		/// the impact value is.
		/// </summary>
		void AdjustToAmount(int amount)
		{
			icon.material = amount > 0
				? null
				: Prefabs.UIGreyscaleMaterial;
			impactText.enabled = amount > 0;
		}

		int GetOthersAmount()
		{
			// Counts the race's effect entries that ShouldDisplayAsOther accepts for this
			// category.
			return ResolveService.Effects[race.Name]
				.Count(e => ResolveService.ShouldDisplayAsOther(e.Key, e.Value, positiveCategory));
		}

		void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
		{
			tooltip.transform.position = topEdgeAnchor.position;
			tooltip.Show(race, positiveCategory);
		}

		void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
		{
			tooltip.Hide(race);
		}

		void EditorSetUp()
		{
			this.EnsureComponent(icon, out icon, "Icon");
			this.EnsureComponent(impactText, out impactText, "AverageText");
			this.EnsureComponent(tooltip, out tooltip, "OtherEffectsTooltip");
		}
	}
}
