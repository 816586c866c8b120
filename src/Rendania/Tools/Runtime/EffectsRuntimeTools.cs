/*
 * Console commands that list, apply, remove and test effects from settings. Effects are looked up
 * by exact settings name first and then by display name ignoring case. Apply and remove always run
 * with EffectContextType.None. The bulk commands apply perks from a random pickable biome's season
 * rewards, or every hooked effect.
 */
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Services;
using QFSW.QC;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class EffectsRuntimeTools : Serviceable
	{
		[Command("effects.list-rewards", "Lists the names of all effects that are perks.")]
		public static string ListRewards()
		{
			// Builds the text by string concatenation, one line per perk after the header.
			string rewards = "Rewards:";

			foreach (var effect in Settings.effects)
			{
				if (effect.IsPerk)
				{
					rewards += $"\n{effect.Name}";
				}
			}

			return rewards;
		}

		[Command("effects.add", "Applies the effect with the given name or display name.")]
		public static void AddEffect(string name)
		{
			Assert.IsTrue(IsValidEffect(name), name + " does not exist in settings!");

			GetEffect(name).Apply(EffectContextType.None);
		}

		[Command("effects.remove", "Removes the effect with the given name or display name.")]
		public static void RemoveReward(string name)
		{
			Assert.IsTrue(IsValidEffect(name), name + " does not exist in settings!");

			GetEffect(name).Remove(EffectContextType.None);
		}

		[Command("effects.add-random", "Applies the given number of perks from the seasonal rewards of a random pickable biome.")]
		public static void AddRandomResolveEffect(int amount = 1)
		{
			// Picks one random pickable biome and one random season reward from it, then scans
			// that reward's effect table in order.
			var reward = Settings.biomes.Where(b => b.canBePicked).RandomElement().seasons.SeasonRewards.RandomElement();
			var all = reward.effectsTable.GetAllEffects().ToArray();

			// i counts applied perks and j counts scanned effects, so the loop ends after amount
			// perks or at the end of the table. Only perks with a description that is not none
			// count. With amount 3 and five effects where the second is not a perk, the first,
			// third and fourth are applied. An amount of zero applies nothing.
			for (int i = 0, j = 0; i < amount && j < all.Length; j++)
			{
				if (all[j].IsPerk && all[j].Description.IsNotNone())
				{
					all[j].Apply(EffectContextType.None);
					i++;
				}
			}
		}

		[Command("effects.add-all-hooked", "Applies every hooked effect in the settings.")]
		public static void AddAllHookedEffects()
		{
			foreach (var effect in Settings.effects)
				if (effect is HookedEffectModel)
					effect.Apply(EffectContextType.None);
		}

		[Command("effects.random-cornerstones", "Grants an extra cornerstone pick for the given year.")]
		public static void CreateRandomCornerstones(int year = 1)
		{
			CornerstonesService.GrantExtraPick(year);
		}

		[Command("effects.can-be-drawn", "Tells whether the effect with the given name or display name can be drawn.")]
		public static bool CanBeDrawn(string name)
		{
			Assert.IsTrue(IsValidEffect(name), name + " does not exist in settings!");

			return GetEffect(name).CanBeDrawn();
		}

		static bool IsValidEffect(string name) => GetEffect(name) != null;

		static EffectModel GetEffect(string name)
		{
			if (Settings.ContainsEffect(name))
				return Settings.GetEffect(name);

			// Array.Find returns the first effect whose display name matches, or null, which
			// IsValidEffect reports as missing.
			return Array.Find(Settings.effects, e => e.DisplayName.ToLower() == name.ToLower());
		}
	}
}
