/*
 * Shows how much blight-post fuel the main storage holds against the global count of free cysts,
 * as a slider, a "fuel/cysts" counter, a coloured fill and a good slot. Start registers a slow
 * periodic refresh, and SetUp forces an immediate one.
 */
using Rendania.Model;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
  public class BlightFuelPanel : GameMB
  {

    [Header( "Settings" )]
    [SerializeField] private float percForMediumColor = 0.5f;
    [SerializeField] private float percForHighColor = 1;

    [SerializeField] private Slider bar;
    [SerializeField] private Image fill;
    [SerializeField] private TMP_Text counter;
    [SerializeField] private GoodSlot slot;

    [SerializeField] private Color lowColor;
    [SerializeField] private Color mediumColor;
    [SerializeField] private Color highColor;


    private void Start()
    {
      SetUpSlowUpdate( SlowUpdate, true );
    }

    public void SetUp()
    {
      SlowUpdate();
    }

    private void SlowUpdate()
    {
      UpdateBar();
      UpdateSlot();
    }

    private void UpdateBar()
    {
      int all = BlightService.CountGlobalFreeCysts();
      int fuel = StorageService.Main.GetAmount( GetFuelName() );

      // The slider's maximum is at least 1, so it keeps a nonzero range when there are no cysts,
      // while the counter still shows the real 0.
      bar.maxValue = ( float )Mathf.Max( 1, all );
      bar.value = ( float )fuel;
      fill.color = GetColorFor( fuel, all );
      counter.text = $"{fuel}/{all}";
    }

    /// <summary>
    /// With the default thresholds 0.5 and 1, 3 fuel for 10 cysts gives 0.3 and low colour, 7 of 10
    /// gives medium, and 10 or more of 10 gives high. Zero cysts returns high before the division.
    /// </summary>
    private Color GetColorFor( int fuel, int cysts )
    {
      if ( cysts == 0 ) return highColor;

      float perc = ( float )fuel / cysts;

      if ( perc < percForMediumColor ) return lowColor;
      if ( perc < percForHighColor ) return mediumColor;
      
      return highColor;
    }

    private void UpdateSlot()
    {
      slot.SetUp( new Good( GetFuelName(), StorageService.Main.GetAmount( GetFuelName() ) ) );
    }

    private string GetFuelName()
    {
      return MB.Settings.blightConfig.blightPostFuel.Name;
    }

    private void EditorSetUp()
    {
      EnsureComponent( bar, out bar, "Bar" );
      EnsureComponent( fill, out fill, "Fill" );
      EnsureComponent( counter, out counter, "Bar/Counter" );
      EnsureComponent( slot, out slot, $"Slot" );
    }
  }
}
