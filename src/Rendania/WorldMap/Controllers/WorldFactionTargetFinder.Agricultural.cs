/*
 * Picks a field for an agricultural faction: a random playable field close to the capital, or any
 * random playable field when none is close.
 */
using System.Linq;
using UnityEngine;

namespace Rendania.WorldMap.Controllers
{
public partial class WorldFactionTargetFinder
{
    private Vector3Int FindFieldForAgriculturalFaction()
    {
        var possibleFields = playableFields.Keys.Where(f => IsCloseToCapital(f));
        return possibleFields.Count() > 0
                ? possibleFields.ToArray().RandomElement()
                : GetRandomPlayableField();
    }
}
}
