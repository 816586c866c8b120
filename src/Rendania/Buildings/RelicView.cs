/*
 * Relic building view that adds a plan overlay during placing, animator flags and triggers for
 * activity and effects, and a no-action icon.
 */
using Rendania.MapObjects;
using Rendania.Model;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Buildings
{
    public class RelicView : ProductionBuildingView
    {
        [SerializeField] SimplePlanOverlay planOverlay;
        [SerializeField] GameObject noActionIcon;


        public void ShowPlacingStarted(Relic relic)
        {
            planOverlay.Show(relic);
        }

        public void ShowPlaced()
        {
            planOverlay.Hide();
        }

        public void ShowAsActive(bool isActive)
        {
            animator.SetBool("isActive", isActive);
        }

        public void ShowNoAction(bool isActive)
        {
            // Returns early when the icon is absent or already in the requested state, so
            // RebuildIcons runs only on a real change.
            if (!noActionIcon || noActionIcon.activeSelf == isActive) return;
            noActionIcon.SetActive(isActive);
            RebuildIcons();
        }

        public void ShowAnimation(string trigger)
        {
            // Triggers that IsNone reports are skipped, so a model can leave an animation unset.
            if (trigger.IsNone()) return;
            animator.SetTrigger(trigger);
        }

        public void SetAnimation(string trigger, bool isOn)
        {
            if (trigger.IsNone()) return;
            animator.SetBool(trigger, isOn);
        }

        void SetAllHooks(AnimHookType hookType)
        {
            var hooks = GetComponentsInChildren<AnimationHook>(true);
            foreach (var h in hooks)
            {
                h.type = hookType;
                h.SetAsDirty();
            }
        }

        /// <summary>
        /// Runs the base setup first, then finds the overlay, the animator and the problem icon
        /// under UI/ProblemIcon.
        /// </summary>
        public override void EditorSetUp()
        {
            base.EditorSetUp();

            this.EnsureComponent(planOverlay, out planOverlay);
            this.EnsureComponent(animator, out animator);
            EnsureComponent(noActionIcon, out noActionIcon, "UI/ProblemIcon");
        }
    }
}
