/*
 * Pick kinds, and a pick contract with an id, an option count and a kind.
 */
using Rendania.Model.Effects;

namespace Rendania.Model
{
    public enum PickStateType
	{
		Effect,
		Building,
		Order,
		Newcomers,
		Caravan,
	}
	
	public interface IPickState
	{
		int Id { get; }
		int OptionsAmount { get; }
		PickStateType Type { get; }
	}
}
