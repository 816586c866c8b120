/*
 * Shows one blight post recipe: its product, its ingredient sets with combine signs between them,
 * its production time, the global limit panel and an on/off toggle. SetUp binds the post and the
 * recipe state, resolves the recipe model from settings, and then fills the remaining parts before
 * showing the slot. Update re-highlights each ingredient set every frame by whether it can start.
 * An optional product button raises a recipes popup request.
 */
using Rendania.Model;
using Rendania.Services;
using Rendania.View.HUD;
using Rendania.View.Popups.Recipes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
  public class BlightPostRecipeSlot : BaseRecipeSlot
  {

    [SerializeField] private GameObject finalProductSign;
    [SerializeField] private BlightPostRecipeLimitPanel limitPanel;
    [SerializeField] private List<IngredientSlot> ingredientsSlots;
    [SerializeField] private List<GoodsSetSlotHighlight> setsHighlights;

    [Header( "Optional" )]
    [SerializeField] private Button finalProductButton;

    [Header( "Manual Refs" )]
    [SerializeField] private List<Transform> combineSigns;

    private BlightPost post;
    private BlightPostRecipeState state;
    private BlightPostRecipeModel model;
    private Action interactionCallback;

    protected override void Start()
    {
      base.Start();
      CallWhenGameReady( StartButton );
    }

    private void StartButton()
    {
      if ( finalProductButton == null ) return;

      finalProductButton.AddCallback( OpenRecipesPopup );
      // The product button stays disabled in the first tutorial biome.
      finalProductButton.enabled = !MB.TutorialService.IsFirstTutorial( Biome );
    }


    public void SetUp( BlightPost post, BlightPostRecipeState state )
    {
      this.post = post;
      this.state = state;

      // The model is resolved first because every later step and the GetRecipe override read it.
      SetUpModel();
      SetUpBaseClass();
      SetUpRequirements();
      SetUpLimit();
      SetUpTime();
      SetActive( true );
    }

    /// <summary>
    /// The callback fires on toggling production and on any ingredient slot interaction.
    /// </summary>
    public void SetUp( BlightPost post, BlightPostRecipeState state, Action interactionCallback )
    {
      this.interactionCallback = interactionCallback;

      SetUp( post, state );
    }

    private void SetUpModel()
    {
      model = MB.Settings.GetBlightPostRecipe( state.model );

    }

    protected override RecipeModel GetRecipe()
    {
      return model;
    }

    private void SetUpBaseClass()
    {
      SetUp( post, model, state );
    }

    protected override void SetUpName()
    {
      nameText.text = model.producedGood.DisplayName;
    }

    private void SetUpRequirements()
    {
      int i = 0;
      foreach ( var ingredient in state.ingredients )
      {
        var slot = GetOrCreate( ingredientsSlots, i++ );
        slot.SetUpActive( ingredient, OnAnyInteraction );
      }
      HideRest( ingredientsSlots, i );

      // There is one combine sign between each pair of sets: 3 sets show signs 0 and 1 and hide
      // the rest, and with 0 sets every sign is hidden.
      int c = 0;
      for ( c = 0; c < i - 1; c++ )
      {
        GetOrCreate( combineSigns, c ).SetActive( true );
      }

      HideRest( combineSigns, c );
    }

    private void SetUpRequirementsHighlights()
    {
      int i = 0;
      foreach ( var set in state.ingredients )
      {
        var slot = GetOrCreate( setsHighlights, i++ );
        slot.SetUp( set.Length, HasGoodsToStart( set ) );
      }

      HideRest( setsHighlights, i );
    }

    /// <summary>
    /// An inactive recipe always counts as able to start. For an active one, a set passes when any
    /// allowed good is available in main storage or already held in the post's ingredient storage,
    /// and disallowed goods are skipped.
    /// </summary>
    private bool HasGoodsToStart( IngredientState[] set )
    {
      if ( !state.active ) return true;

      foreach ( var good in set )
      {
        if ( !good.allowed ) continue;
        if ( StorageService.Main.IsAvailable( good.good ) ) return true;
        if ( post.state.ingredientsStorage.Contains( good.good ) ) return true;
      }

      return false;
    }

    private void Update()
    {
      SetUpRequirementsHighlights();
    }

    protected override void SetUpGood()
    {
      base.SetUpGood();
      // The sign is shown only when the recipe requires goods.
      finalProductSign.SetActive( model.requiredGoods.Length != 0 );
    }

    protected override Good GetProduct()
    {
      return model.producedGood.ToGood();
    }

    protected override void OnToggleClicked()
    {
      post.SwitchProductionOf( state );
      OnAnyInteraction();
    }

    private void OnAnyInteraction()
    {
      interactionCallback?.Invoke();
    }

    private void SetUpTime()
    {
      // The model's base production time goes through the effects service with the post and model,
      // and the result is what is shown.
      SetUpTime( EffectsService.GetBuildingProductionTime( post, model, model.productionTime ) );
    }

    private void SetUpLimit()
    {
      limitPanel.SetUp( post, state );
    }

    private void OpenRecipesPopup()
    {
      // The request carries the produced good, and Start hides this panel's parent panel when such
      // a request arrives while it is active.
      GameMB.GameBlackboardService.RecipesPopupRequested.OnNext(
        new RecipesPopupRequest( model.producedGood.good, true ) );
    }

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      EnsureComponent( finalProductSign, out finalProductSign, "Slots/Equal" );
      EnsureComponent( finalProductButton, out finalProductButton, "Slots/FinishedGoodSlot" );
      EnsureComponent( limitPanel, out limitPanel, "Limit" );
      EnsureArray( ingredientsSlots, out ingredientsSlots );
      EnsureArray( setsHighlights, out setsHighlights );
    }
  }
}
