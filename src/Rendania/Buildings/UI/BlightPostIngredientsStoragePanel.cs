/*
 * Lists the goods held in a blight post's ingredient storage as slots, and removing one moves it
 * back to main storage. SetUp stores the post, fills the slots and releases the activation lock,
 * and after that Unity's per-frame Update keeps the slots current.
 */
using Rendania.Model;
using Rendania.View;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Buildings.UI
{
  public class BlightPostIngredientsStoragePanel : GameMB
  {

    [Header( "Settings" )]
    [SerializeField] private int slotsPerLine = 6;

    [SerializeField] private ActivationLock activation;
    [SerializeField] private SimpleVerticalResizer resizer;
    [SerializeField] private List<IngredientsStorageSlot> slots;

    private BlightPost workshop;

    public void SetUp( BlightPost workshop )
    {
      this.workshop = workshop;
      Update();
      SetActivation();
    }

    private void SetActivation()
    {
      activation.Release( this );
    }

    private void Update()
    {
      if ( workshop == null ) return;

      UpdateSlots();
    }

    private void UpdateSlots()
    {
      int i = 0;
      foreach ( var kv in workshop.state.ingredientsStorage.goods )
      {
        // Empty or negative entries are skipped, so the shown slots stay contiguous from index 0.
        if ( kv.Value <= 0 ) continue;

        Good good = new( kv );
        var slot = GetOrCreate( slots, i++ );
        slot.SetUp( good, OnGoodRemoved );
      }

      HideRest( slots, i );

      // Resize receives at least 1, so an empty storage is sized as if it held one slot.
      resizer.Resize( Mathf.Max( 1, i ), slotsPerLine );
    }

    /// <summary>
    /// The good is removed from the post's storage first and then stored in main storage.
    /// </summary>
    private void OnGoodRemoved( Good good )
    {
      workshop.state.ingredientsStorage.Remove( good );
      StorageService.Main.Store( good );
    }

    protected virtual void EditorSetUp()
    {
      EnsureComponent( activation, out activation );
      EnsureComponent( resizer, out resizer );
      EnsureArray( slots, out slots );
    }

  }
}
