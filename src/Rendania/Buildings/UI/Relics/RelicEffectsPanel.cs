/*
 * Shows a relic's effects, choosing between a fixed list in the regular slots and the live dynamic
 * tier panel. SetUpContent picks the mode. A relic without dynamic effects shows its active
 * effects, and a relic on its last tier shows that tier's effect. Any other relic is handed to the
 * dynamic panel, with Refresh as its change callback. Refresh rebuilds through SetUpContent, which
 * either re-arms the dynamic panel or switches to the regular slots once the last tier is reached;
 * the whole panel hides once the investigation is finished.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.View.HUD;
using UnityEngine;

namespace Rendania.Buildings.UI.Relics
{
  public class RelicEffectsPanel : GameMB
  {
    [SerializeField] private GameObject regularParent;
    [SerializeField] private GameObject permanentMarker;
    [SerializeField] private RelicDynamicEffectsPanel dynamicPanel;
    [SerializeField] private List<EffectSlot> regularSlots;
    private Relic relic;

    public void SetUp(Relic relic)
    {
      this.relic = relic;
      SetUpContent();
      SetUpPermanentMarker();
      SetActive(true);
    }

    private void SetUpContent()
    {
      if (!relic.model.hasDynamicEffects)
      {
        SetUpEffects(
          regularSlots,
          relic.model.activeEffects,
          EffectContextType.Building,
          relic.Id,
          false);
        SwitchContent(false, true);
        return;
      }

      if (relic.IsLastDynamicEffectReached())
      {
        SetUpEffects(
          regularSlots,
          relic.model.effectsTiers.Last().effect,
          EffectContextType.Building,
          relic.Id,
          false);
        SwitchContent(false, true);
        return;
      }

      // Re-running this on each Refresh also resets the dynamic panel's stored tier, which stops
      // its callback from repeating.
      dynamicPanel.SetUp(relic, Refresh);
      SwitchContent(true, false);
    }

    private void Refresh()
    {
      // The dynamic panel also calls back when the investigation finishes; that case hides this
      // panel instead of rebuilding it.
      if (relic.IsInvestigationFinished())
      {
        SetActive(false);
        return;
      }
      SetUpContent();
    }

    /// <summary>
    /// Each caller passes opposite values, so exactly one of the two contents is visible.
    /// </summary>
    private void SwitchContent(bool dynamicOn, bool regularOn)
    {
      dynamicPanel.SetActive(dynamicOn);
      regularParent.SetActive(regularOn);
    }

    private void SetUpPermanentMarker()
    {
      permanentMarker.SetActive(relic.model.areEffectsPermanent);
    }

    private void Update()
    {
      // Hides the panel each frame once finished, which also covers relics shown in the regular
      // mode that have no dynamic callback.
      if (relic.IsInvestigationFinished())
      {
        SetActive(false);
      }
    }

    private void EditorSetUp()
    {
      this.EnsureComponent(regularParent, out regularParent, "Regular");
      this.EnsureComponent(dynamicPanel, out dynamicPanel, "Dynamic");
      this.EnsureComponent(permanentMarker, out permanentMarker, "PermanentMarker");
      this.EnsureArray(regularSlots, out regularSlots, "Regular");
    }
  }
}
