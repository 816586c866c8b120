/*
 * Turns the 2D physics raycaster off while the capital upgrade panel or the goals popup is open,
 * and back on when either of them closes. The subscriptions are made once the map is ready and
 * last only as long as this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

namespace Rendania.WorldMap.Controllers
{
    public class CapitalRaycasterController : WorldMB
    {
        [SerializeField] private Physics2DRaycaster raycaster;

        private void Start()
        {
            CallWhenMapReady(SetUp);
        }

        private void SetUp()
        {
            WorldBlackboardService.CapitalUpgradePanelRequested.Subscribe(_ => DisableRaycaster()).AddTo(this);
            BlackboardService.GoalsPopupRequested.Subscribe(_ => DisableRaycaster()).AddTo(this);

            WorldBlackboardService.CapitalUpgradePanelClosed.Subscribe(_ => EnableRaycaster()).AddTo(this);
            BlackboardService.GoalsPopupClosed.Subscribe(_ => EnableRaycaster()).AddTo(this);
        }

        private void DisableRaycaster()
        {
            raycaster.enabled = false;
        }
        
        private void EnableRaycaster()
        {
            raycaster.enabled = true;
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor; here it fills in
        /// the raycaster reference.
        /// </summary>
        private void Reset()
        {
            this.EnsureComponent(raycaster, out raycaster);
        }
    }
}
