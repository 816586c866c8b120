using Rendania.Buildings;

namespace Rendania.MapObjects.Tooltips
{
    /// <summary>
    /// A building under the cursor in the removal mode.
    /// </summary>
    public class BuildingRemovalTooltip : BaseBuildingTooltip
    {
        /// <summary>
        /// Always the removal header, whatever the building, in place of its description.
        /// </summary>
        protected override string GetDescription(Building building) =>
            GetText(Texts.UI.BuildingRemovalTexts.RemovalPopupHeaderKey);

        protected override float GetShowDelay() => MB.Settings.tooltipsConfig.buildingRemovalDelay;
    }
}
