using System;
using Rendania.Model;

namespace Rendania.Buildings {
// An effect the hearth gives while it burns the goods of the recipe; each stack burns more and gives more.
[Serializable]
public class HearthSacrificeRecipe {
	public EffectModel effect;
	public GoodRef goods;
	/// <summary>
	/// Limited to 1 stack unless set.
	/// </summary>
	public int maxStacks = 1;
}
}
