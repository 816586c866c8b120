/*
 * Adapts a monitor alert to the base alert slot. Text, description, icon and show time come from
 * the stored alert; clicks go to ModeService and dismissals to MonitorsService.
 */
using Rendania.Services.Monitors;
using UnityEngine;

namespace Rendania.View.HUD.Monitors {
  public class MonitorsHUDSlot : BaseAlertHUDSlot {
    MonitorAlert alert;

    public void Show(MonitorAlert alert) {
      // The alert is stored first, because every override below reads it.
      this.alert = alert;
      SetUp();
    }

    protected override string GetText() => alert.content;

    protected override string GetDescription() => alert.description;

    protected override Sprite GetIcon() => alert.icon;

    protected override bool CanBeDismissed() => true;

    protected override float GetShowTime() => alert.showTime;

    protected override void OnClick() => ModeService.MonitorAlertClicked();

    protected override void Dismiss() => MonitorsService.DismissAlert(alert);
  }
}
