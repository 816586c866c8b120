/*
 * Charges a fixed number of payments given by amount, whatever the game state.
 */
using Rendania.Model.Effects.Payment;
using System;

namespace Rendania.Model.Effects.Payment
{
  [Serializable]
  public class FlatAmountPayment : PaymentModel
  {
    public int amount;
    public override int CalculateAmountToPay() => amount;
  }
}
