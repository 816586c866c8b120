/*
 * Represents one hex of the world map. It binds to a WorldFieldState, places itself from the
 * field's cubic coordinates, looks up its biome and drives a WorldFieldView for name, currency,
 * borders and highlight. Its mesh is taken from WorldPoolService, and Dispose returns it there.
 * SetUp must run before anything else, because CubicPos and Biome are derived from State.
 * SetAsCity records a city through WorldMapService, marks this field and qualifying neighbours as
 * taken, then rebuilds the view.
 */
using System.Collections.Generic;
using Rendania.WorldMap.Model;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.WorldMap
{
	public class WorldField : WorldMB
	{
		public Vector3Int CubicPos => State.field;
		
		public BiomeModel Biome { get; set; }
		public WorldFieldState State { get; private set; }
		public List<WorldField> AdjacentFields { get; set; }
		
		[SerializeField] private Transform meshParent;
		[SerializeField] private WorldFieldView view;
		
		private GameObject mesh;
		private GameObject meshPrefab;

		/// <summary>
		/// The order matters: SetUpPosition reads State, and both the view and mesh steps read the
		/// Biome that SetUpBiome assigns.
		/// </summary>
		public void SetUp(WorldFieldState state)
		{
			State = state;
			SetUpPosition();
			SetUpBiome();
			SetUpView();
			SetUpMesh();
			SetActive(true);
		}

		private void SetUpBiome()
			=> Biome = MB.Settings.GetBiome(State.biome);
		
		private void SetUpPosition()
			=> transform.position = CubicPos.CubicToWorld();
		
		public void SetUpView()
		{
			ResetView();
			SetUpName();
			SetUpModifier();
			SetUpBiomeView();
		}

		/// <summary>
		/// Any previous mesh goes back to the pool under the prefab it came from, so repeated calls
		/// reuse instances. The variant is picked with the shared MapRNG.
		/// </summary>
		public void SetUpMesh()
		{
			if (HasMesh())
				ReleaseMesh();

			meshPrefab = Biome.fields.RandomElement(WorldMapService.MapRNG);
			mesh = WorldPoolService.Get(meshPrefab, meshParent);
			mesh.transform.ResetTransform();
			var renderer = mesh.GetComponentInChildren<MeshRenderer>(true);
			Assert.IsNotNull(renderer, $"No mesh in {mesh}");
			renderer.sharedMaterial = Biome.material;

			// The capital field keeps its mesh hidden.
			Show(!IsCapitalField());
		}

		public void Show(bool isMeshOn)
			=> Show(isMeshOn, 1f);

		/// <summary>
		/// Only the Y axis is scaled; 0.5 gives half height. The mesh must already exist from
		/// SetUpMesh.
		/// </summary>
		public void Show(bool isMeshOn, float scale)
		{
			mesh.SetActive(isMeshOn);
			mesh.transform.localScale = new Vector3(1f, scale, 1f);
		}

		private bool HasMesh()
			=> mesh != null;

		private void ReleaseMesh()
		{
			WorldPoolService.Return(meshPrefab, mesh);
			mesh = null;
			meshPrefab = null;
		}

		public void SetUpModifier()
		{
			// Extra currency is shown only for revealed fields with a modifier, and the slot is
			// active only while the field is untaken.
			if (State.modifier.IsNone() || !WorldMapService.IsRevealed(CubicPos))
				return;
			
			SetUpModifiersCurrency();
		}

		private void SetUpModifiersCurrency()
			=> view.ShowExtraCurrency(MB.Settings.GetModifier(State.modifier).rewards, !State.taken);
		
		public void ShowBorderInDirection(Vector3Int direction)
			=> view.ShowBorderInDirection(direction, GetBorderColor());

		/// <summary>
		/// Priority is capital colour, then player colour when no faction is set, then the
		/// faction's own colour.
		/// </summary>
		private Color GetBorderColor()
		{
			if (IsCapitalField())
				return MB.Settings.influencesConfig.capitalBoundaryColor;
			
			if (State.faction.IsNone())
				return MB.Settings.influencesConfig.playerBoundaryColor;
				
			return MB.Settings.GetFaction(State.faction).color;
		}
		
		public void ResetBorders()
			=> view.ResetBorders();

		private void SetUpBiomeView()
			=> view.ShowBiome(Biome.biomeVFX);

		private void SetUpName()
		{
			// Non-city fields and the capital show no name label.
			if (!IsCity() || IsCapitalField())
			{
				view.SetName(null);
				return;
			}
			
			view.SetName(GetFieldName());
		}

		private string GetFieldName()
			=> MB.WorldStateService.GetDisplayNameFor(CubicPos);

		public void SetAsCity(int population, int score, FactionModel faction)
		{
			if (DebugModes.Assertions)
				Assert.IsTrue(CanBeTakenBy(faction), $"{faction} is trying to make a town on a taken {State.faction} {State.field}");

			SetCompletedState(population, score, faction);
			SetUpView();
			SetUpName();
		}
		
		/// <summary>
		/// Allowed if the field is untaken, if both the caller and the field have no faction, or if
		/// the faction names match.
		/// </summary>
		private bool CanBeTakenBy(FactionModel faction)
			=> !State.taken || (
				faction == null &&
				State.faction.IsNone()) ||
				faction.Name == State.faction;
		
		private void ResetView()
			=> view.ResetView();

		private void SetCompletedState(int population, int score, FactionModel faction)
		{
			// IsFactionCity then reads the city record for this position after
			// WorldMapService.SetAsCity has handled it.
			WorldMapService.SetAsCity(CubicPos, population, score, faction);
			if (IsFactionCity())
				State.name = MB.WorldStateService.GetRandomTownNameFor(faction.Name);
			
			SetTaken(State, faction);

			// Neighbours are claimed only when their biome sets haseNearbyReward.
			foreach (var field in AdjacentFields)
			{
				if (!field.Biome.haseNearbyReward)
					continue;
				
				SetTaken(field.State, faction);
			}
		}

		/// <summary>
		/// The first claim wins, so an already taken field keeps its owner. A null faction is
		/// stored as null, and the modifier is cleared so its reward is no longer offered.
		/// </summary>
		private void SetTaken(WorldFieldState state, FactionModel faction)
		{
			if (state.taken)
				return;
			
			state.taken = true;
			state.faction = faction != null ? faction.Name : null;
			state.modifier = null;
		}

		public void DestroyCity()
		{
			Assert.IsTrue(IsCity());
			HideName();
		}
		
		public void HideName()
			=> view.SetName(null);

		public bool IsCity()
			=> MB.WorldStateService.WorldState.cities.ContainsKey(CubicPos);

		public bool IsCapitalField()
			=> WorldMapService.IsCapital(CubicPos);

		/// <summary>
		/// Distance 1 from the centre is the ring of six hexes around it.
		/// </summary>
		public bool IsCapitalSurroundingField()
			=> CubicPos.CubicDistanceToCenter() == 1;
		
		public bool HasEvent()
			=> State.worldEvent.IsNotNone();

		private bool IsFactionCity()
			=> IsCity() && GetCityState().faction.IsNotNone();
		
		private WorldCityState GetCityState()
			=> MB.WorldStateService.WorldState.cities[CubicPos];

		public void Highlight(bool isNearby)
		{
			// The currency shown depends on isNearby and is active only while the field is
			// untaken. The pick highlight applies only to pickable biomes.
			view.ShowBaseCurrency(MB.MetaEconomyService.GetCurrencyFor(State, isNearby, null), CubicPos, !State.taken);
			if (Biome.canBePicked)
				view.Highlight(!State.taken);
		}
		
		public void Unhighlight()
		{
			view.HideBaseCurrency();
			if(Biome.canBePicked)
				view.Unhighlight();
		}
		
		/// <summary>
		/// Every field has the same unit cost.
		/// </summary>
		public float GetPathfinidngCost()
			=> 1f;

		public void Dispose()
		{
			if (HasMesh())
				ReleaseMesh();
		}
		
		private void EditorSetUp()
		{
			this.EnsureComponent(view, out view);
			this.EnsureComponent(meshParent, out meshParent, "MeshParent");
		}
	}
}
