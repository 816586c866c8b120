/*
 * Asset that configures glade generation: the starting glades, a chain of levels that each spawn
 * glades around the previous level's glades, and extra iterations anchored on a chosen level. Each
 * GladeLevel holds min and max pairs for count, distance, deviation and angle, plus a weighted
 * list of glade assets.
 */
using System;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Controller.Generator {
	[CreateAssetMenu(menuName = "Rendania/Settings/Biom Generation Config")]
	public class BiomGenerationModel : SO {
		public TextAsset[] initialGlades;
		[Tooltip("Main iteration. Glades will created around the glades from previous level.")]
		public GladeLevel[] levels;
		[Tooltip("Extra iterations anchored on levels from the main. Perfect for having extra glades that does not have their own children. Run after main iteration is completed.")]
		public GladeIteration[] extraIterations;
	}

	[Serializable]
	public class GladeIteration {
		[Tooltip("0 based index. 0 is initial glade.")]
		public int parentLevel;
		public GladeLevel iteration;
	}

	[Serializable]
	public class GladeLevel {
		[Tooltip("Min & max, random amount of glades spawned from each parent. Glades will be spwaned only if they can fit.")]
		public Vector2Int amount;
		[Tooltip("Min & max, random distace from parent glade")]
		public Vector2 parentOffset = new Vector2(1f, 3f);
		[Tooltip("Min & max, random position added on X axis")]
		public Vector2 randomXDeviation = new Vector2(1f, 3f);
		[Tooltip("Min & max, random position added on Y axis ")]
		public Vector2 randomYDeviation = new Vector2(1f, 3f);
		[Tooltip("Min & max, random angle between glades of the same parent. Clockwise.")]
		public Vector2 angleRange = new Vector2(70, 90);
		[Tooltip("Min & max, random distace from parent glade")]
		public bool useInitialAngles;
		[Tooltip("Possible glades")]
		public GladeChance[] glades;
	}

	[Serializable]
	public class GladeChance : IWeightable<TextAsset> {
		public TextAsset glade;

		[Tooltip("How likely is that glade to be picked")]
		[Range(0, 100)]
		[SerializeField] private int weight = 100;

		public int Weight => weight;
		public TextAsset Value => glade;
	}
}
