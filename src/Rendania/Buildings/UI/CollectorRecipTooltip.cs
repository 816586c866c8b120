/*
 * Shows the name and description of the good a collector produces for a given recipe, aligned
 * horizontally with a target. Show records the collector and recipe, fills the texts, moves the
 * tooltip and activates it. Hide closes it only for the recipe it is currently showing.
 */
using Rendania.Model;
using Rendania.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Rendania.Buildings.UI
{
  public class CollectorRecipTooltip : GameMB
  {
    [SerializeField]
    private TMP_Text nameText;
    [SerializeField]
    private TMP_Text descText;
    [SerializeField]
    private Rendania.View.HUD.GoodSlot[] ingredientsSlots;
    private Collector collector;
    private CollectorRecipeModel recip;

    public void Show(
      Transform target,
      Collector collector,
      CollectorRecipeModel recip)
    {
      this.collector = collector;
      this.recip = recip;
      SetUpGood();
      SetUpPosition(target.position);
      SetActive(true);
    }

    /// <summary>
    /// Only x follows the target, while y and z keep the tooltip's own values.
    /// </summary>
    private void SetUpPosition(Vector3 target) => transform.position = new Vector3(target.x, transform.position.y, transform.position.z);

    public void Hide(CollectorRecipeModel model)
    {
      // A Hide for a recipe other than the one shown is ignored, so the newer tooltip stays open.
      if (recip != model)
        return;
      SetActive(false);
    }

    private void SetUpGood() => SetUpTexts(MB.Settings.GetGood(collector.GetProductionFor(recip)));

    private void SetUpTexts(GoodModel goodModel)
    {
      nameText.text = goodModel.displayName.Text;
      descText.text = goodModel.Description;
    }

    private void EditorSetUp()
    {
      this.EnsureComponent<TMP_Text>(nameText, out nameText, "Name");
      this.EnsureComponent<TMP_Text>(descText, out descText, "Desc");
      this.EnsureArray<Rendania.View.HUD.GoodSlot>(ingredientsSlots, out ingredientsSlots);
      // The tooltip starts hidden until Show is called.
      SetActive(false);
    }
  }
}
