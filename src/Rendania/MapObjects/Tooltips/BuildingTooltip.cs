namespace Rendania.MapObjects.Tooltips
{
    /// <summary>
    /// A placed building under the cursor.
    /// </summary>
    public class BuildingTooltip : BaseBuildingTooltip
    {
        /// <summary>
        /// Delay for placed buildings, from the tooltip config.
        /// </summary>
        protected override float GetShowDelay() => MB.Settings.tooltipsConfig.buildingDelay;
    }
}
