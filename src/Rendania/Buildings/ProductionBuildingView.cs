/*
 * View shared by production buildings: a no-workers icon and a working flag on the animator.
 */
using UnityEngine;

namespace Rendania.Buildings
{
    public class ProductionBuildingView : BuildingView
    {
        const string WorkingAnimFlag = "IsWorking";

        [SerializeField] protected Animator animator;
        [SerializeField] GameObject noWorkersIcon;

        public void ShowWorkers(bool missing)
        {
            // Returns when the icon is unset or already in the wanted state, so the icons are
            // rebuilt only on a change.
            if (!noWorkersIcon || noWorkersIcon.activeSelf == missing)
            {
                return;
            }

            noWorkersIcon.SetActive(missing);
            RebuildIcons();
        }

        public void UpdateProduction(bool isProducing)
        {
            // Without an animator this does nothing.
            if (animator)
            {
                animator.SetBool(WorkingAnimFlag, isProducing);
            }
        }

        public override void EditorSetUp()
        {
            base.EditorSetUp();
            // Looks up the icon under this child path when it is not yet assigned.
            EnsureComponent(noWorkersIcon, out noWorkersIcon, "ToRotate/UI/NoWorkersIcon");
        }
    }
}
