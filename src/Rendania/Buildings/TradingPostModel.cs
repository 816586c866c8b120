/*
 * Describes the trading post building type: its prefab, no profession, not a production building
 * and no source of any good.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Rendania.Buildings
{
[CreateAssetMenu(menuName = "Building/TradingPost")]
public class TradingPostModel : BuildingModel
{
    const string CategoryTradingPost = "TradingPost";

    public TradingPost prefab;

    public override Building Prefab
    {
        get { return prefab; }
    }

    public override Rendania.Model.ProfessionModel Profession
    {
        get { return null; }
    }

    public override bool IsProductionBuilding => false;

    public override bool IsSourceOf(Rendania.Model.GoodModel good) => false;
}
}
