/*
 * Lets the player set how many stacks of one sacrifice recipe a hearth burns, reading and writing
 * the count through the fire service. Each button press clamps the new count, stores it, and
 * redraws the count text and which buttons can be pressed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
  // A sacrifice of the hearth: the goods it burns and the effect it gives, as many times as its stacks, which the
  // player raises and lowers within what is allowed.
  public class HearthSacrificeSlot : GameMB
  {
    [SerializeField] private TMP_Text nameText;
    [SerializeField] private TMP_Text goodsText;
    [SerializeField] private TMP_Text stacksText;
    [SerializeField] private Button increaseButton;
    [SerializeField] private Button decreaseButton;

    private Hearth hearth;
    private HearthSacrificeRecipe recipe;

    private void Start()
    {
      increaseButton.AddCallback( () => ChangeStacks( 1 ) );
      decreaseButton.AddCallback( () => ChangeStacks( -1 ) );
    }

    public void SetUp( Hearth hearth, HearthSacrificeRecipe recipe )
    {
      this.hearth = hearth;
      this.recipe = recipe;
      nameText.text = recipe.effect.DisplayName;
      goodsText.text = recipe.goods.ToGood().ToIconNameString( Settings );
      Refresh();
      SetActive( true );
    }

    private void ChangeStacks( int change )
    {
      // The new count is kept within 0 to max. At 3 of max 3, increase yields 3 again. At 0,
      // decrease yields 0.
      var stacks = Mathf.Clamp( GameServices.FireService.GetStacks( hearth, recipe ) + change, 0, GameServices.FireService.GetMaxStacks( recipe ) );
      GameServices.FireService.SetStacks( hearth, recipe, stacks );
      Refresh();
    }

    private void Refresh()
    {
      var stacks = GameServices.FireService.GetStacks( hearth, recipe );
      stacksText.text = $"{stacks}/{GameServices.FireService.GetMaxStacks( recipe )}";
      // Each button is off at its end of the range, matching the clamp in ChangeStacks.
      decreaseButton.interactable = stacks > 0;
      increaseButton.interactable = stacks < GameServices.FireService.GetMaxStacks( recipe );
    }
  }
}
