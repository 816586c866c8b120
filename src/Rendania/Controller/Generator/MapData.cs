/*
 * Map settings asset: the size sets the field grid and an origin at its middle.
 */
using Rendania.Model;
using Rendania.View;
using UnityEngine;

namespace Rendania.Controller.Generator {
	[CreateAssetMenu(menuName = "Rendania/Settings/Map")]
	public class MapData : SO {
		public bool canBeDrawn = true;
		public Vector2Int size;
		public Field fieldPrefab;
	}
}
