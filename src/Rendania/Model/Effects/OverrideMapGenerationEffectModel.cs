/*
 * One-way effect that stores generationConfig as the value of the effects service's map generation
 * override when applied. Only OnApply is overridden, and the effect shows no amount text.
 */
using UnityEngine;
using Rendania.Controller.Generator;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Override Map Generation")]
public class OverrideMapGenerationEffectModel : EffectModel
{
	public BiomGenerationModel generationConfig;

	public override bool IsPerk => true;
	public override string GetAmountText() => null;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.MapGenerationOverride.Value = generationConfig;
	}

	protected override Color GetTypeColor() => GetDefaultColor();
	public override bool HasImpactOn( BuildingModel building ) => false;
}





}
