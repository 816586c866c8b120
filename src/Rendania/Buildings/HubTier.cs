/*
 * Asset for one hub tier: index, effect and display name. Its requirements are a minimum
 * population, a minimum number of institutions and decoration amounts per decoration tier.
 */
using System;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Rendania/Hub Tier")]
public class HubTier : SO {
	public int index;
	public EffectModel effect;
	public LocaText displayName;

	[Header("Requirements")]
	public int minPopulation;
	public int minInstitutions;
	public DecorationRequirement[] decorations;

}
[Serializable]
public class DecorationRequirement {
	public DecorationTier tier;
	public int amount;
}
}
