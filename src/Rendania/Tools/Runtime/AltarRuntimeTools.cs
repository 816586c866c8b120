/*
 * Console command that applies an altar effect through the altar service's debug apply path. The
 * effect is found by its settings key or, failing that, by a display name matched without regard
 * to case.
 */
using Rendania.Model;
using Rendania.Services;
using QFSW.QC;
using System;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class AltarRuntimeTools : Serviceable
	{
		[Command("altar.add-effect", "Applies the altar effect with the given name or display name.")]
		public static void AddAltarEffect(string name)
		{
			Assert.IsTrue(IsValidEffect(name), name + " does not exist in settings!");

			// The name is looked up once inside the assert and again for this call.
			AltarService.DebugApply(GetAltarEffect(name));
		}

		static bool IsValidEffect(string name)
		{
			return GetAltarEffect(name) != null;
		}

		/// <summary>
		/// Tries the exact settings key first. Otherwise Array.Find returns the first entry whose
		/// upgraded or regular display name matches ignoring case, or null when none does. A null
		/// regular effect is skipped by the second test.
		/// </summary>
		static AltarEffectModel GetAltarEffect(string name)
		{
			if (Settings.ContainsAltarEffect(name))
				return Settings.GetAltarEffect(name);

			// doesn't work for altars that have same names
			return Array.Find(Settings.altarEffects, e => e.upgradedEffect.DisplayName.ToLower() == name.ToLower()
			|| (e.regularEffect != null && e.regularEffect.DisplayName.ToLower() == name.ToLower()));
		}
	}
}
