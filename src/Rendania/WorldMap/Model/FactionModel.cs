/*
 * Asset data describing one world-map faction: its behaviour, city prefab, texts, icons, color,
 * city and route ranges, and placement rules. Its isActive field is exposed to IModel through an
 * explicit interface property.
 */
using Rendania.Model;
using Rendania.WorldMap.Controllers;
using UnityEngine;
using Rendania.WorldMap.Conditions;

namespace Rendania.WorldMap.Model
{
	[CreateAssetMenu(menuName = "Rendania/Faction")]
	public class FactionModel : SO, IModel
	{
		public FactionBehaviour behaviour;

		[Header("Influence")]
		public Vector2Int cityInfluenceRange;

		[Header("Presentation")]
		public LocaText displayName;
		public LocaText mottoText;
		public LocaText goalsText;
		public LocaText methodsText;
		public LocaText leaderText;
		public LocaText opinionText;
		public LocaText relationsText;
		public LocaText inProgressTownName;

		public WorldCity cityPrefab;

		public Sprite townIcon;
		public Sprite tradeRoutesFrame;
		public GameObject flagPrefab;

		[Header("Colors")]
		public Color color;

		public string[] citiesNames;

		[Header("Settings")]
		public Vector2Int yearsToCompleteCity;
		public Vector2Int routesAmount;
		
		/// <summary>
		/// This explicit member makes isActive visible as IsActive only through an IModel
		/// reference.
		/// </summary>
		bool IModel.IsActive => isActive;

		public bool isActive = true;
		public int cyclesToStart = 1;
		
		[Header("Behaviour")]
		public Vector2Int destinationRange = new Vector2Int(15, 19);
		public int minDistanceFromOthers = 10;
		[Range(1, 10)]
		public int maxPathDeviation = 2;
	}
}
