/*
 * Drives an actor's animator flags and can hide its model.
 */
using Rendania.MapObjects;
using UnityEngine;

namespace Rendania.Characters
{
    public abstract class ActorView : GameMB
    {
        const string WalkingAnimFlag = "IsWalking";

        [SerializeField] protected Animator animator;
        [SerializeField] GameObject model;

        public void ShowWalking(bool isWalking)
        {
            animator.SetBool(WalkingAnimFlag, isWalking);
        }

        public void ShowWorking(AnimHookType activity, bool isWorking)
        {
            // The activity's enum name is used as the animator bool, so each hook type needs a
            // parameter with that name.
            animator.SetBool(activity.ToString(), isWorking);
        }

        public void Hide()
        {
            // Only the model object is deactivated; the actor itself stays active.
            model.SetActive(false);
        }
    }
}
