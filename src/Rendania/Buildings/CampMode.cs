namespace Rendania.Buildings {
// Which natural resources the foragers of a camp may take.
public enum CampMode {
	None,
	OnlyMarked,
	NoGlades,
	NoGladesAndOnlyMarked,
	/// <summary>
	/// Marked resources are always allowed; unmarked ones only when not next to a glade.
	/// </summary>
	OnlyMarkedGlades
}
}
