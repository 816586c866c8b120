/*
 * Each time the panel is enabled, it sets up one currency slot per configured meta currency, so
 * the counters reflect the state at the moment it opens; the used count then goes to HideRest.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.WorldMap.UI
{
	public class CycleEndResourcesPanel : WorldMB
	{
		[SerializeField] List<CycleEndCurrencySlot> metaCurrenciesSlots;

		void OnEnable()
		{
			SetUpResources();
		}

		void SetUpResources()
		{
			var index = 0;
			foreach (var meta in Settings.metaCurrencies)
			{
				GetOrCreate(metaCurrenciesSlots, index++)
					.SetUp(meta);
			}

			HideRest(metaCurrenciesSlots, index);
		}

		void EditorSetUp()
			=> this.EnsureArray(metaCurrenciesSlots, out metaCurrenciesSlots);
	}
}
