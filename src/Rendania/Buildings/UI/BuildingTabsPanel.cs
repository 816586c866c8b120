/*
 * Owns a set of tabs in which the first tab is the default. A click picks a tab, unpicks the
 * previous one and rebuilds the owning panel's layout. StartTabs(panel) has to run first, since
 * clicks use the panel. SwitchTab shows or hides a tab and falls back to the first tab when the
 * hidden one was picked.
 */
using System.Linq;
using UnityEngine;

namespace Rendania.Buildings.UI
{
  public class BuildingTabsPanel : GameMB
  {
    [SerializeField] BuildingPanelTab[] tabs;

    BuildingPanel panel;
    BuildingPanelTab current;

    public void StartTabs(BuildingPanel panel)
    {
      this.panel = panel;
      StartTabs();
    }

    void StartTabs()
    {
      foreach (BuildingPanelTab tab in tabs)
        tab.SetUp(OnTabClicked);
      OnTabClicked(tabs.First());
    }

    void OnTabClicked(BuildingPanelTab tab)
    {
      // Clicking the picked tab again does nothing.
      if (tab == current) return;
      current?.Unpick();
      current = tab;
      current.Pick();
      panel.UpdateLayouts();
    }

    public void SwitchTab(BuildingPanelTab tab, bool isOn)
    {
      tab.SetActive(isOn);
      if (!isOn && tab == current) OnTabClicked(tabs.First());
      // The first tab is shown only while at least one other tab is active. For example, with tabs
      // A, B and C where only C is active, the count is 1 and A is shown.
      tabs.First().SetActive(CountActiveAdditionalTabs() > 0);
    }

    int CountActiveAdditionalTabs()
    {
      int result = 0;
      for (int i = 1; i < tabs.Length; i++)
        if (tabs[i].ActiveSelf)
          result++;
      return result;
    }

    void EditorSetUp()
    {
      this.EnsureArray(tabs, out tabs);
    }
  }
}
