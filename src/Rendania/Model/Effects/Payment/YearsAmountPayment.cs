/*
 * Charges one payment per amount years, rounded down: year 7 with amount 3 gives 2.
 */
using Rendania.Model.Effects.Payment;
using System;

namespace Rendania.Model.Effects.Payment
{
  [Serializable]
  public class YearsAmountPayment : PaymentModel
  {
    public int amount;
    public override int CalculateAmountToPay() => CalendarService.Year / amount;
  }
}
