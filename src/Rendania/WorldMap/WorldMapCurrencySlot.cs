/*
 * Shows one meta currency on the world map as an icon and an amount. The icon and the text share
 * an active or inactive tint, and Hide simply deactivates the slot.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap
{
  public class WorldMapCurrencySlot : WorldMB
  {
    [SerializeField]
    private Color activeColor;
    [SerializeField]
    private Color inactiveColor;
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private TMP_Text counter;

    // ===== Set up

    public void SetUp(MetaCurrency currency, bool isActive)
    {
      // The icon is looked up by the currency's name in the settings.
      spriteRenderer.sprite = MB.Settings.GetMetaCurrency(currency.name).worldMapIcon;
      counter.text = currency.amount.ToString();
      counter.color = isActive ? activeColor : inactiveColor;
      // The sprite copies the counter's colour, so the icon and the number always match.
      spriteRenderer.color = counter.color;
      
      SetActive(true);
    }

    public void Hide()
    {
      SetActive(false);
    }

    // ===== Editor

    void EditorSetUp()
    {
      // Fills the icon and counter references from child objects named "Icon" and "Counter" via
      // EnsureComponent.
      this.EnsureComponent(spriteRenderer, out spriteRenderer, "Icon");
      this.EnsureComponent(counter, out counter, "Counter");
    }
  }
}
