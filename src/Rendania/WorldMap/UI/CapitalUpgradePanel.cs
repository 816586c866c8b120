/*
 * Listens on the world blackboard for requests to open, preview and buy. A purchase is checked
 * against the capital service, bought and announced, and then the slots and preview are rebuilt so
 * they show the new state. Slots are filled by walking every structure's upgrades, in settings
 * order, into one shared list.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
  // The Citadel's upgrades, structure by structure: one is previewed at a time (first the next one to buy) and bought
  // with meta currencies.
  public class CapitalUpgradePanel : Popup, IWorldObject
  {
    [SerializeField] Button closeButton;
    [SerializeField] CapitalUpgradePreview preview;
    [SerializeField] List<CapitalUpgradeSlot> slots;

    protected override void Start()
    {
      base.Start();
      closeButton.AddCallback(Hide);
      // AddTo ties each blackboard subscription to this object's lifetime.
      PrepareForEvents();
    }

    void PrepareForEvents()
    {
      var blackboard = this.GetWorldBlackboardService();
      blackboard.CapitalUpgradePanelRequested.Subscribe(Show).AddTo(this);
      // Slots fire CapitalUpgradPreviewRequested when clicked, and the preview handles it directly
      // without going through the panel.
      blackboard.CapitalUpgradPreviewRequested.Subscribe(preview.Show).AddTo(this);
      blackboard.CapitalUpgradeRequested.Subscribe(TryToBuy).AddTo(this);
    }

    void Show(bool playShowAnim)
    {
      SetUpSlots();
      preview.Show(GetFirstToPreview());
      AnimateShow(playShowAnim);
    }

    void SetUpSlots()
    {
      // One running index spans all structures: with two structures of three upgrades each, slots
      // 0 to 5 are filled and 6 is passed to HideRest.
      var index = 0;
      foreach (var structure in MB.Settings.capitalStructures)
        foreach (var upgrade in structure.upgrades)
          GetOrCreate(slots, index++).SetUp(structure, upgrade);
      HideRest(slots, index);
    }

    CapitalUpgradePreviewRequest GetFirstToPreview()
    {
      var structures = MB.Settings.capitalStructures;
      // Finds the first structure that has an upgrade not yet unlocked, and that structure's first
      // such upgrade. When everything is unlocked, it falls back to the first structure's last
      // upgrade. First and Last throw if settings hold no structures or that structure has no
      // upgrades.
      var structure = structures.FirstOrDefault(s => s.upgrades.Any(u => !this.GetCapitalService().IsUnlocked(u))) ?? structures.First();
      return new CapitalUpgradePreviewRequest(structure, structure.upgrades.FirstOrDefault(u => !this.GetCapitalService().IsUnlocked(u)) ?? structure.upgrades.Last());
    }

    void TryToBuy(CapitalUpgradeModel upgrade)
    {
      // First throws if the upgrade belongs to no structure in settings.
      var structure = MB.Settings.capitalStructures.First(s => s.upgrades.Contains(upgrade));
      // An upgrade that is already unlocked, or that CanBeBought rejects, only plays the failure
      // sound.
      if (this.GetCapitalService().IsUnlocked(upgrade) || !this.GetCapitalService().CanBeBought(structure, upgrade))
      {
        PlayFailedClickSound();
        return;
      }

      this.GetCapitalService().Buy(upgrade);
      // The unlock is announced after Buy. The slots and preview are then rebuilt from the capital
      // service, so the bought marker appears and the preview moves to the next upgrade.
      this.GetWorldBlackboardService().CapitalUpgradeUnlocked.OnNext(upgrade);
      SetUpSlots();
      preview.Show(GetFirstToPreview());
    }

    public override void Hide()
    {
      base.Hide();
      // The close is announced on the blackboard after the base hide has run.
      this.GetWorldBlackboardService().CapitalUpgradePanelClosed.OnNext(Unit.Default);
    }

    protected override GameObject GetMainParent() => content.gameObject;

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      this.EnsureComponent(closeButton, out closeButton, "Content/CloseButton");
      this.EnsureComponent(preview, out preview, "Content/Preview");
      this.EnsureArray(slots, out slots, "Content/Upgrades");
    }
  }
}
