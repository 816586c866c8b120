/*
 * Charges one payment per amount villagers, rounded down: 25 villagers with amount 10 give 2.
 * Amount must not be 0.
 */
using Rendania.Model.Effects.Payment;
using System;

namespace Rendania.Model.Effects.Payment
{
  [Serializable]
  public class VillagersAmountPayment : PaymentModel
  {
    public int amount;
    public override int CalculateAmountToPay() => VillagersService.VillagerCount / amount;
  }
}
