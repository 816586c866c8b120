/*
 * Pairs the good a need recipe consumes with its active flag.
 */
using Rendania.Model;

namespace Rendania.Buildings {
public class RecipeStatus {
	public Good good;
	public bool isActive;

	public RecipeStatus (Good good, bool isActive) {
		this.good = good;
		this.isActive = isActive;
	}
}
}
