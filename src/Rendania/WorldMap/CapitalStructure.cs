/*
 * Shows one capital building on the world map at its current level and reacts to upgrades and
 * hover. Start waits for the map through CallWhenMapReady, then SetUp shows the level, subscribes
 * to unlocked upgrades and marks the component initialized. After that, each re-enable refreshes
 * the view, and any unlocked upgrade listed in the model triggers the upgrade view. Hovering shows
 * or hides the capital structure tooltip only when tooltipEnabled is set.
 */
using System.Linq;
using System;
using Rendania.Model;
using Rendania.Services;
using Rendania.Services.World;
using Rendania.WorldMap.UI;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.WorldMap
{
    public class CapitalStructure : WorldMB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private bool                   tooltipEnabled = false;
        [SerializeField]
        private CapitalStructureModel  model = null;
        [SerializeField]
        private CapitalStructureView   view = null;
        [SerializeField]
        private TooltipSettingsOverride tooltipSettings;
        
        private bool                   initialized = false;

        private void Start()            => CallWhenMapReady(SetUp);
        
        private void OnEnable()
        {
            // Unity calls OnEnable before Start, so the first enable is skipped and left to SetUp
            // once the map is ready.
            if (!initialized)
            {
                return;
            }
            
            SetUpView();
        }
        
        private void SetUp()
        {
            SetUpView();
            PrepareForEvents();
            initialized = true;
        }

        private void PrepareForEvents()
        {
            // AddTo keeps the subscription until the component is destroyed, and only upgrades
            // contained in model.upgrades pass the filter.
            WorldMB.WorldBlackboardService.CapitalUpgradeUnlocked
                    .Where(ContainsUpgrade)
                    .Subscribe(_ => Upgrade())
                    .AddTo(this);
        }

        private void SetUpView() => view.ShowLevel(WorldMB.CapitalService.GetStructureLevel(model));

        public void Upgrade() => view.ShowUpgrade(WorldMB.CapitalService.GetStructureLevel(model));

        private bool ContainsUpgrade(CapitalUpgradeModel upgrade) => model.upgrades.Contains(upgrade);

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            if (!tooltipEnabled)
            {
                return;
            }
            
            // When there is no tooltipSettings component, null is passed instead of override
            // settings.
            MB.TooltipsService.Get<CapitalStructureTooltip>()
                .Show(model, transform, tooltipSettings?.settings);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            if (!tooltipEnabled)
            {
                return;
            }
            
            MB.TooltipsService.Get<CapitalStructureTooltip>()
                .Hide(model);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(view, out view);
            this.EnsureComponent(tooltipSettings, out tooltipSettings);
        }
    }
}
