/*
 * Keeps the monitors panel in step with two reactive streams, alerts from MonitorsService and news
 * from NewsService. Each update fills pooled slots in order, hides the unused ones and keeps the
 * news block after the alert slots. It then resizes the header shadow from the active slots of
 * both kinds, so either stream can change the header.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using Rendania.Services.Monitors;
using Rendania.Model;

namespace Rendania.View.HUD.Monitors {
  public class MonitorsHUD : GameMB {
    [SerializeField]
    List<MonitorsHUDSlot> slots = new();

    [SerializeField]
    List<MonitorsHUDNewsSlot> newsSlots = new();

    [SerializeField]
    GameObject header;

    [SerializeField]
    SimpleLayoutsElement newsContent;

    [SerializeField]
    VerticalLayout alertsLayout;

    [SerializeField]
    VerticalLayout newsLayout;

    [SerializeField]
    RectTransform background;

    [SerializeField]
    RectTransform mask;

    void Start() {
      MonitorsService.Alerts.Subscribe(UpdateAlerts).AddTo(this);
      NewsService.News.Subscribe(UpdateNews).AddTo(this);
    }

    void UpdateAlerts(List<MonitorAlert> alerts) {
      int slotsAmount = 0;
      foreach (var alert in alerts) {
        // Dismissed alerts take no slot, so the visible alerts fill indices 0..n-1 without gaps.
        if (alert.dismissed) continue;
        this.GetOrCreate(slots, slotsAmount++).Show(alert);
      }
      this.HideRest(slots, slotsAmount);

      SortNews();
      AdjustHeader();
      alertsLayout.Rebuild(slots, newsContent);
    }

    void UpdateNews(List<News> currentNews) {
      int slotsAmount = 0;
      foreach (var news in currentNews) {
        this.GetOrCreate(newsSlots, slotsAmount++).Show(news);
      }
      this.HideRest(newsSlots, slotsAmount);

      SortNews();
      AdjustHeader();
      newsLayout.Rebuild(newsSlots);
    }

    /// <summary>
    /// Moving the news container to the last sibling keeps the news block after the alert slots in
    /// the layout.
    /// </summary>
    void SortNews() => newsContent.transform.SetAsLastSibling();

    void AdjustHeader() {
      // The header shows when any alert or news slot is active, and its shadow height is only
      // recomputed while the header is visible.
      header.SetActive(newsSlots.Any(s => s.ActiveSelf) || slots.Any(s => s.ActiveSelf));
      if (header.activeSelf) {
        background.SetHeight(GetShadowHeight());
      }
    }

    float GetShadowHeight() {
      // This uses the first alert slot's height for every active slot of both kinds, plus one
      // spacing, capped at the mask height. For example, height 60, 3 active slots and spacing 8
      // give 188, which is cut to 150 with a 150-high mask.
      return Mathf.Min(
        mask.rect.height,
        slots.First().RectTransform.rect.height * CountActiveSlots() + alertsLayout.GetSpacing());
    }

    float CountActiveSlots() {
      return slots.Count(s => s.ActiveSelf) + newsSlots.Count(s => s.ActiveSelf);
    }

    #region Setup
    void EditorSetUp() {
      this.EnsureComponent(ref header, "Header");
      this.EnsureComponent(ref newsContent, "Content/NewsContent");
      this.EnsureComponent(ref alertsLayout, "Content");
      this.EnsureComponent(ref newsLayout, "Content/NewsContent");
      this.EnsureComponent(ref mask, "Content");
      this.EnsureComponent(ref background, "Header/Shadow");
      this.EnsureArray(ref slots);
      this.EnsureArray(ref newsSlots);
    }
    #endregion
  }
}
