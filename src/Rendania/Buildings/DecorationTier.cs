/*
 * Decoration tier asset with a localized display name and an icon exposed read-only.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Rendania/Decoration Tier")]
public class DecorationTier : SO {
	public LocaText displayName;
	[SerializeField] Sprite icon;

	public Sprite Icon => icon;
}
}
