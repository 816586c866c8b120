/*
 * Shows one working effect of a relic inside an effect slot. It uses the active frame when the
 * caller marks the effect as in force, and the idle frame otherwise.
 */
using Rendania.Model;
using Rendania.View.HUD;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Relics
{
    public class RelicWorkingEffectSlot : GameMB
    {
        [SerializeField] Image idleFrame;
        [SerializeField] Image activeFrame;
        [SerializeField] EffectSlot effectSlot;

        public void SetUp(EffectModel effect, bool isActive)
        {
            effectSlot.SetUp(effect);
            idleFrame.SetActive(!isActive);
            activeFrame.SetActive(isActive);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(effectSlot, out effectSlot);
            this.EnsureComponent(idleFrame, out idleFrame, path: "IdleFrame");
            this.EnsureComponent(activeFrame, out activeFrame, path: "ActiveFrame");
        }
    }
}
