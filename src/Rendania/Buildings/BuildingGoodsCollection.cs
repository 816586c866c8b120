using System;

namespace Rendania.Buildings
{
// Goods of a building's own storage, with the amount at which they are taken to the main storage.
[Serializable]
public class BuildingGoodsCollection : LockedGoodsCollection
{
    /// <summary>
    /// Negative means no limit was chosen; BuildingStorage then fills in the default.
    /// </summary>
    public int unloadLimit = -1;
    public bool unloadRequested;
}
}
