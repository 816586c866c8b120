/*
 * Fills the hearth panel from the hearth passed to Show: its fire sub-panel, one fuel toggle per
 * burnable good in settings, and one slot per sacrifice recipe of the hearth's model. The hearth
 * is kept in current. OnUpdate reads it to redraw the hub and corruption texts, so Show must run
 * before any update.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI
{
  // The hearth's panel: its fire and the last fuel burned, its fire keepers, the fuels allowed, its sacrifices and
  // the hub it makes with the houses around it.
  public class HearthPanel : BuildingPanel
  {
    public static HearthPanel Instance;

    [SerializeField] private HearthFirePanel firePanel;
    [SerializeField] private TMP_Text hubText;
    [SerializeField] private TMP_Text corruptionText;
    [SerializeField] private List<HearthFuelToggle> fuelsToggles;
    [SerializeField] private List<HearthSacrificeSlot> sacrificesSlots;

    /// <summary>
    /// The hearth last shown, read by SetUpSacrifices and OnUpdate.
    /// </summary>
    private Hearth current;

    private void Awake()
    {
      Instance = this;
    }

    public void Show( Hearth hearth )
    {
      current = hearth;
      SetUpBuilding( hearth );
      firePanel.SetUp( hearth );
      SetUpFuels();
      SetUpSacrifices();
      OnUpdate();
    }

    private void SetUpFuels()
    {
      // The fuel list comes from all goods in settings marked as burnable, not from this hearth.
      var fuels = Settings.Goods.Where( g => g.canBeBurned ).ToList();
      for ( var i = 0; i < fuels.Count; i++ )
        GetOrCreate( fuelsToggles, i ).SetUp( fuels[i] );
      HideRest( fuelsToggles, fuels.Count );
    }

    private void SetUpSacrifices()
    {
      var recipes = current.model.sacrificeRecipes;
      for ( var i = 0; i < recipes.Length; i++ )
        GetOrCreate( sacrificesSlots, i ).SetUp( current, recipes[i] );
      HideRest( sacrificesSlots, recipes.Length );
    }

    protected override void OnUpdate()
    {
      // A negative hubIndex means no hub. Otherwise it indexes the settings' hub tiers, so 1 names
      // the second tier.
      hubText.text = current.state.hubIndex < 0
        ? GetText( Texts.UI.HearthPanelTexts.NoEffects )
        : GetText( Texts.UI.HearthPanelTexts.CurrentHubHeaderKey, Settings.hubsTiers[current.state.hubIndex].displayName );
      // The corruption line is visible only while blight is active, though its text is written
      // either way.
      corruptionText.gameObject.SetActive( ConditionsService.IsBlightActive() );
      corruptionText.text = GetText( Texts.UI.HearthPanelTexts.CorruptionSummaryKey, current.GetCorruptionRate().RoundToPerc() );
    }
  }
}
