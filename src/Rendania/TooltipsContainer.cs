namespace Rendania
{
    /// <summary>
    /// Holds the scene's tooltips (hidden until shown) and makes them known to the tooltips service while the scene lives.
    /// </summary>
    public class TooltipsContainer : MB
    {
        /// <summary>
        /// Empty until Start, so a destroy before Start unregisters nothing.
        /// </summary>
        private ITooltip[] tooltips = new ITooltip[0];

        private void Start()
        {
            // true includes inactive children, since tooltips stay hidden until shown.
            tooltips = GetComponentsInChildren<ITooltip>(true);

            foreach (var tooltip in tooltips)
                TooltipsService.Register(tooltip);
        }

        private void OnDestroy()
        {
            foreach (var tooltip in tooltips)
                TooltipsService.Unregister(tooltip);
        }
    }
}
