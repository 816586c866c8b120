using Rendania.Model;
using UnityEngine;

namespace Rendania.Controller.Generator {
	[CreateAssetMenu(menuName = "Rendania/Settings/Map")]
	public class MapData : SO {
		public bool canBeDrawn = true;
	}
}
