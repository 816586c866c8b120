/*
 * Base panel for editing how much of a recipe's product may be stored. Subclasses supply the
 * limit, the local flag and how a change is written. This class wires the plus, minus and lock
 * buttons and redraws the number and checkmark after each change. Subclasses call SetUp once their
 * own data is set.
 */
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using LimitTexts = Rendania.Texts.UI.RecipeLimitPanelTexts;

namespace Rendania.Buildings.UI
{
  // How much of a recipe's product may be stored before its production stops; the limit is either
  // the building's own (local) or the one shared by all buildings (global).
  public abstract class BaseRecipeLimitPanel : GameMB
  {
    /// <summary>
    /// Amount one press of increase or decrease adds or removes.
    /// </summary>
    [SerializeField] private int step = 1;
    [SerializeField] private TMP_Text limitText;
    [SerializeField] private Button increaseButton;
    [SerializeField] private Button decreaseButton;
    [SerializeField] private Button lockButton;
    [SerializeField] private GameObject lockCheckmark;
    [SerializeField] private SimpleTooltipRemoteTrigger lockTrigger;

    protected abstract int Limit { get; }
    protected abstract bool IsLimitLocal { get; set; }

    protected abstract int GetGlobalLimit();
    protected abstract void ChangeBuildingLimit( int amount, bool isLocalChange );

    protected virtual string GetLockTooltipDesc()
    {
      return GetText( LimitTexts.LimitLockTooltip );
    }

    private void Start()
    {
      increaseButton.AddCallback( () => ChangeLimit( step ) );
      decreaseButton.AddCallback( () => ChangeLimit( -step ) );
      lockButton.AddCallback( SwitchLock );
      lockTrigger.SetUp( GetLockTooltipDesc );
    }

    protected void SetUp()
    {
      Refresh();
      SetActive( true );
    }

    private void ChangeLimit( int change )
    {
      // The new limit is floored at zero. With Limit 0 and step 1, decrease passes max(0, -1) = 0.
      // The change goes to the local or the global limit depending on the current lock.
      ChangeBuildingLimit( Mathf.Max( 0, Limit + change ), IsLimitLocal );
      Refresh();
    }

    private void SwitchLock()
    {
      IsLimitLocal = !IsLimitLocal;

      // After unlocking, the global limit is passed with isLocalChange false, so the subclass
      // applies it to the shared limit rather than the building's own.
      if ( !IsLimitLocal )
      {
        ChangeBuildingLimit( GetGlobalLimit(), false );
      }

      Refresh();
    }

    private void Refresh()
    {
      limitText.text = Limit.ToString();
      lockCheckmark.SetActive( IsLimitLocal );
    }
  }
}
