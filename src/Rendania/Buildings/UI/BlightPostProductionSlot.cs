/*
 * Shows what one blight fighter in a blight post is doing. UpdateSlot hides the slot when there is
 * no fighter; otherwise it binds the slot to the fighter and shows one activity chosen by
 * priority. Each phase maps to a moving, carrying, production or work display with its own
 * localized tooltip text, and a phase value without a case throws NotImplementedException.
 */
using Rendania.Characters.Villagers;
using Rendania.Model;
using System;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings.UI
{
  public class BlightPostProductionSlot : BuildingProductionSlot
  {

    private BlightPost workshop;
    private BlightFighter worker;


    /// <summary>
    /// The workshop and worker fields change only for a non-null worker, so a hidden slot keeps its
    /// previous references.
    /// </summary>
    public void UpdateSlot( BlightPost workshop, BlightFighter worker )
    {
      if ( worker == null ) 
      {
        Hide();
        return;
      }

      this.workshop = workshop;
      this.worker = worker;

      SetUp( worker.Id );

      AdjustToState();
    }

    private void AdjustToState()
    {
      // The first non-None state wins in this order, so a fighter that is both delivering and
      // fighting is shown as delivering.
      if ( IsFulfillngNeeds() )
      {
        ShowFulfillingNeeds();
        return;
      }

      if ( worker.Delivery != BlightFighter.DeliveryPhase.None )
      {
        ShowDelivery();
        return;
      }

      if ( worker.Producing != BlightFighter.ProducingPhase.None )
      {
        ShowProducing();
        return;
      }

      if ( worker.Fighting != BlightFighter.FightingPhase.None )
      {
        ShowFigiting();
        return;
      }

      ShowIdling();
    }

    private void ShowDelivery()
    {
      BlightFighter.DeliveryPhase phase = worker.Delivery;
      switch ( phase )
      {
        case BlightFighter.DeliveryPhase.GoingToStorage:
          // GoingToStorage is the trip to fetch ingredients, and GoingToPost shows the good being
          // carried back.
          ShowSimpleMoving( GetMovingForIngredientsDesc );
          break;
        case BlightFighter.DeliveryPhase.GoingToPost:
          ShowTransportingGood( worker.CarriedGood, GetMovingWithIngredientsDesc );
          break;
        default:
          throw new NotImplementedException( worker.Delivery.ToString() );
      }
    }

    private void ShowProducing()
    {
      BlightFighter.ProducingPhase phase = worker.Producing;
      switch ( phase )
      {
        case BlightFighter.ProducingPhase.GoingToPost:
          ShowSimpleMoving( GetMovingToProduceDesc );
          break;
        case BlightFighter.ProducingPhase.Producing:
          // The ongoing production is looked up from the post by the worker's id.
          ShowOngoingProduction( workshop.GetProductionFor( worker.Id ) );
          break;
        default:
          throw new NotImplementedException( worker.Producing.ToString() );
      }
    }

    private void ShowFigiting()
    {
      BlightFighter.FightingPhase phase = worker.Fighting;
      switch ( phase )
      {
        case BlightFighter.FightingPhase.GoingForFuel:
          ShowSimpleMoving( GetMovingForFuelDesc );
          break;
        case BlightFighter.FightingPhase.GoingToCyst:
          ShowSimpleMoving( GetMovingToCystDesc );
          break;
        case BlightFighter.FightingPhase.Waiting:
          ShowWorking( GetWaitingForCystDesc );
          break;
        case BlightFighter.FightingPhase.Fighting:
          // Fighting shows a progress fraction, while Waiting shows plain work without progress.
          ShowWorkingFire( GetFightingProgress(), GetFightingDesc );
          break;
        default:
          throw new NotImplementedException( worker.Fighting.ToString() );
      }
    }

    private string GetMovingToCystDesc()
    {
      return GetText( "GameUI_ProductionSlot_Tooltip_MovingToCyst_Desc" );
    }

    private string GetWaitingForCystDesc()
    {
      return GetText( "GameUI_ProductionSlot_Tooltip_WaitingForCyst_Desc" );
    }

    private string GetFightingDesc()
    {
      return GetText( "GameUI_ProductionSlot_Tooltip_FightingCyst_Desc" );
    }

    private string GetMovingForFuelDesc()
    {
      return GetText( "GameUI_ProductionSlot_Tooltip_MovingToHydrant_Desc" );
    }

    /// <summary>
    /// Elapsed time over the work window: start 10, end 20 and game time 15 give 0.5. The value is
    /// not clamped here.
    /// </summary>
    private float GetFightingProgress()
    {
      return ( GameTime - worker.WorkStartTime ) / ( worker.WorkEndTime - worker.WorkStartTime );
    }

    private void ShowOngoingProduction( BlightPostProductionState production )
    {
      ShowProduction( production.product, production.progress, GetProducingDesc );
    }

  }
}
