/*
 * Perk effect that acts on one hostility source in one of two modes, chosen by block. In blocking
 * mode it registers a block on the source under this effect's Name and releases that same key on
 * removal. In change mode it adds change on apply and subtracts it on removal, so the total goes
 * back to where it started. The amount texts and the integer amount use a difficulty-adjusted
 * display value, while the change mode hands the service the raw change.
 */
using UnityEngine;
using Rendania.Model.State;
using Rendania.Buildings;
using Rendania.Services;
using Newtonsoft.Json;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Hostility Source Change")]
public class HostilitySourceChangeEffectModel : EffectModel
{
	public bool showAmount = true;
	public bool block;
	public int change = 5;
	public HostilitySource source;

	public override bool IsPerk => true;
	protected override string FormatedDescription => TryFormat( description.Text, GetRawAmountText() );
	protected override string GetDescriptionInfo => "{0} - amount";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		// The same block flag must hold on removal as on apply, or the removal would undo the
		// wrong kind of call.
		if( block )
			SO.HostilityService.BlockSource( source, Name );
		else
			SO.HostilityService.ChangeSource( source, change );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		if( block )
			SO.HostilityService.ReleaseSource( source, Name );
		else
			SO.HostilityService.ChangeSource( source, -change );
	}

	public override string GetAmountText()
	{
		if( !showAmount )
			return null;
		
		// The zero section is empty, so zero formats as an empty string: 5 gives "+5" and -5 gives
		// "-5".
		return $"{GetChangeToDisplay():+0;-0;}";
	}

	public override string GetRawAmountText()
	{
		// Both sections drop the sign: -5 gives "5" and zero gives an empty string.
		return $"{GetChangeToDisplay():0;0;}";
	}

	public override int GetIntAmount()
	{
		return GetChangeToDisplay();
	}

	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => GetAmountColor( change, true );
	public override bool HasImpactOn( BuildingModel building ) => false;

	private int GetChangeToDisplay()
	{
		// With no game controller the raw change is shown; otherwise the hostility service scales
		// it for the current difficulty.
		if( SO.GameController == null )
			return change;

		return SO.HostilityService.GetAmountForDifficulty( change );
	}
}

}
