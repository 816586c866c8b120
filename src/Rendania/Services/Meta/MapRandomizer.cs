/*
 * Picks the next map for a biome while avoiding recent repeats, using a per-biome history kept in
 * the meta gameplay state; any failure falls back to a random drawable map from all settings.
 */
using Rendania.Controller.Generator;
using Rendania.Model.State;
using Rendania.WorldMap;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rendania.Services.Meta {
public class MapRandomizer : Serviceable {
	public MetaGameplayState Gameplay { get; private set; }

	public MapRandomizer(MetaGameplayState gameplayState) {
		Gameplay = gameplayState;
	}

	public string GetRandomMap(BiomeModel biom) {
		try {
			return GetNewRandomMap(biom);
		} catch (Exception ex) {
			Log.Exception(ex);

			return Serviceable.Settings.maps
							  .Where(m => m.canBeDrawn)
							  .ToArray()
							  .RandomElement()
							  .Name;
		}
	}

	public string GetNewRandomMap(BiomeModel biom) {
		if (!Gameplay.lastBiomMaps.ContainsKey(biom.Name))
			Gameplay.lastBiomMaps.Add(biom.Name, new List<string>());

		var maps = biom.maps;
		var lastBiomMaps = Gameplay.lastBiomMaps[biom.Name];
		// Read before the history may be cleared, so the last map stays excluded after a reset:
		// maps [A,B,C] with history [A,B,C] are cleared and A or B is drawn, never C.
		var lastMap = lastBiomMaps.Count > 0 ? lastBiomMaps.Last() : null;

		if (maps.Length == 0)
			throw new Exception("[Gen] Biom " + biom.Name + " has no maps assigned!");

		if (maps.Length == 1)
			return maps.First().Name;

		if (lastBiomMaps.Count >= maps.Length)
			lastBiomMaps.Clear();

		MapData newMap;

		newMap = maps.Shuffle()
		.Where(m => m.Name != lastMap && !lastBiomMaps.Contains(m.Name))
		.First();

		Log.Info("[Meta] Next map " + newMap.Name);

		return newMap.Name;
	}
}
}
