/*
 * Drives the capital citadel's visuals on the world map. It turns on a highlight while the pointer
 * is over an in-bounds capital field. It also switches between the regular light and the storm
 * light, once when the map becomes ready and again each time a cycle ending completes.
 */
using UniRx;
using UnityEngine;

namespace Rendania.WorldMap.Controllers
{
    public class WorldMapCitadel : WorldMB
    {
        [SerializeField] GameObject highlight;
        [SerializeField] GameObject regularLight;
        [SerializeField] GameObject stormLight;

        void Start()
        {
            PrepareForEvents();
            CallWhenMapReady(UpdateLight);
        }

        void PrepareForEvents()
        {
            // Subscriptions are tied to this object through AddTo, so they end when it is
            // destroyed.
            WorldBlackboardService.OnPointerMovedOnField
                .Subscribe(CheckForHighlight)
                .AddTo(this);

            WorldBlackboardService.CycleEndingEnded
                .Subscribe(UpdateLight)
                .AddTo(this);
        }

        void CheckForHighlight(Vector3Int field) =>
            highlight.SetActive(WorldMapService.InBounds(field) && WorldMapService.IsCapital(field));

        void UpdateLight()
        {
            // The two lights are set from one flag, so only one of them is shown at a time.
            var isStorm = WorldCalendarService.IsStormAboutToCome();
            regularLight.SetActive(!isStorm);
            stormLight.SetActive(isStorm);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(highlight, out highlight, "Highlight");
            this.EnsureComponent(regularLight, out regularLight, "RegularLight");
            this.EnsureComponent(stormLight, out stormLight, "StormLight");
        }
    }
}
