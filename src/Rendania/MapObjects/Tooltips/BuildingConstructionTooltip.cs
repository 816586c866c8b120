namespace Rendania.MapObjects.Tooltips
{
    /// <summary>
    /// A building that is still being placed or built.
    /// </summary>
    public class BuildingConstructionTooltip : BaseBuildingTooltip
    {
        /// <summary>
        /// Its own delay in the tooltip config, apart from that of placed buildings.
        /// </summary>
        protected override float GetShowDelay() => MB.Settings.tooltipsConfig.buildingConstructionDelay;
    }
}
