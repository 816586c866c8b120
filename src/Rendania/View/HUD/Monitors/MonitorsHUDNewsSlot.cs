/*
 * Alert slot bound to one News entry. Show stores the entry and runs the shared setup, a click
 * reports to ModeService and focuses the broadcaster, and dismissing notifies the broadcaster and
 * removes the news from NewsService.
 */
using Rendania.Model;
using DG.Tweening;
using UnityEngine;

namespace Rendania.View.HUD.Monitors {
  public class MonitorsHUDNewsSlot : BaseAlertHUDSlot {
    News news;

    protected override void Start() {
      base.Start();
      CallWhenGameReady(PrepareForTutorial);
    }

    void PrepareForTutorial() {
      if (!IsAnyTutorial()) return;
      // The per-update auto-dismiss check is installed only when a tutorial is running.
      SetUpUpdate(CheckForAutoDismiss, true);
    }

    public void Show(News news) {
      this.news = news;
      SetUp();
    }

    protected override string GetText() => news.content;

    protected override string GetDescription() => news.description;

    protected override Sprite GetIcon() => news.icon;

    protected override bool CanBeDismissed() => true;

    protected override float GetShowTime() => news.showTime;

    protected override void OnClick() {
      ModeService.MonitorAlertClicked();
      news.broadcaster?.Focus();
    }

    protected override void Dismiss() {
      news.broadcaster?.Dismiss();
      NewsService.RemoveNews(news);
    }

    void CheckForAutoDismiss() {
      if (news == null) return;
      // With showTime 10 and a configured delay of 15, the news is dismissed once unscaled time
      // passes 25.
      if (GameTimeService.UnscaledTime > (news.showTime + MB.Settings.monitorsConfig.dismissNewsInTutorialAfter)) {
        Dismiss();
      }
    }
  }
}
