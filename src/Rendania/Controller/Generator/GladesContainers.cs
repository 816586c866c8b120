/*
 * Assets that configure map generation: Perlin rules for natural resources, weighted deposit and
 * ore choices per glade level, spring waters, land patches and their count. `MapGenerator` reads
 * them through the biome. It picks the entry for a glade's level, clamped to the last entry, and
 * draws from it by weight.
 */
using System;
using Rendania.Controllers.Generator;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.LandPatches;
using UnityEngine;

namespace Rendania.Controller.Generator {
	[CreateAssetMenu(menuName = "Rendania/Generation/Natural Resources")]
	public class NaturalResourcesContainer : SO {
		public NaturalResourceRule[] resourcesRules;
	}

	[Serializable]
	public class NaturalResourceRule : PerlinRule<NaturalResourceModel> {
		public NaturalResourceModel resource;

		/// <summary>
		/// The generator places this model on fields where the rule's noise is over its threshold.
		/// </summary>
		public override NaturalResourceModel Value => resource;
	}

	[CreateAssetMenu(menuName = "Rendania/Generation/Deposits")]
	public class DepositsContainer : SO {
		[Tooltip("Possible deposits for each glade level.")]
		public DepositsLevel[] levels;
	}

	[Serializable]
	public class DepositsLevel {
		public DepositChance[] chances;
	}

	[Serializable]
	public class DepositChance : IWeightable<ResourceDepositModel> {
		public ResourceDepositModel deposit;

		/// <summary>
		/// Weights are relative within one level's chances. Two entries weighted 100 and 50 are
		/// drawn in a 2:1 ratio.
		/// </summary>
		[Range(0, 100)]
		[SerializeField] private int weight = 100;

		public int Weight => weight;
		public ResourceDepositModel Value => deposit;
	}

	[CreateAssetMenu(menuName = "Rendania/Generation/Ore")]
	public class OreContainer : SO {
		[Tooltip("Possible ore veins for each glade level.")]
		public OreLevel[] levels;
	}

	[Serializable]
	public class OreLevel {
		public OreChance[] chances;
	}

	[Serializable]
	public class OreChance : IWeightable<OreModel> {
		public OreModel ore;

		[Range(0, 100)]
		[SerializeField] private int weight = 100;

		public int Weight => weight;
		public OreModel Value => ore;
	}

	[CreateAssetMenu(menuName = "Rendania/Generation/Rewards")]
	public class RewardsContainer : SO {
	}

	[CreateAssetMenu(menuName = "Rendania/Generation/Springs")]
	public class SpringsContainer : SO {
		[Tooltip("Waters the springs of the glades give, one picked at random for each spring.")]
		public WaterModel[] waters;
		public Spring prefab;
	}

	[CreateAssetMenu(menuName = "Rendania/Generation/Relics")]
	public class RelicsContainer : SO {
	}

	[CreateAssetMenu(menuName = "Rendania/Generation/Land Patches")]
	public class LandPatchesContainer : SO {
		[Tooltip("Patches laid over the fields, each centered on a random glade field.")]
		public LandPatchModel[] patches;
		/// <summary>
		/// Base number of patches, passed through `EffectsService.GetGrassAmount` before any are
		/// laid.
		/// </summary>
		public int amount;
	}
}
