/*
 * Base for effects that target one building model.
 */
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

public abstract class BaseBuildingEffectModel : EffectModel
{
	public BuildingModel building;
}

}
