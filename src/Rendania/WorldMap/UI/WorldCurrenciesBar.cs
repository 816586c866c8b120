/*
 * Keeps a bar of meta currency slots in step with the current amounts. Once the map is ready, it
 * fills the slots and then refills them every 0.1 seconds through an interval gated by WhenActive
 * and disposed with this component.
 */
using System.Collections.Generic;
using Rendania.Model;
using UniRx;
using UnityEngine;

namespace Rendania.WorldMap.UI
{
	public class WorldCurrenciesBar : WorldMB
	{
		[SerializeField] List<MetaCurrencySlot> slots;

		void Start()
		{
			CallWhenMapReady(SetUp);
		}

		void SetUp()
		{
			UpdateSlots();

			RXService.Interval(0.1f, true)
			          .WhenActive(this)
			          .Subscribe(_ => UpdateSlots())
			          .AddTo(this);
		}

		void UpdateSlots()
		{
			var index = 0;
			foreach (var cur in Settings.metaCurrencies)
			{
				GetOrCreate(slots, index++)
					.SetUp(new MetaCurrency(cur.Name, MetaEconomyService.GetAmount(cur)));
			}

			HideRest(slots, index);
		}

		void EditorSetUp()
		{
			this.EnsureArray(slots, out slots);
		}
	}
}
