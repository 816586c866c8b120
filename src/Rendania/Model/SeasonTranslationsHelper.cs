/*
 * Extension methods that turn Season and SeasonQuarter values into localized strings by mapping
 * each value to a Texts key and fetching it through TextsGatekeeper.GetText.
 */
using System;
using Rendania.Services;

namespace Rendania.Model
{
  public static class SeasonTranslationsHelper
  {
    /// <summary>
    /// Drizzle, Clearance and Storm each map to their own key; any other value, such as a cast
    /// integer, throws NotImplementedException naming it.
    /// </summary>
    public static string Localize(this Season s)
    {
      switch (s)
      {
        case Season.Drizzle: return TextsGatekeeper.GetText(Texts.Drizzle);
        case Season.Clearance: return TextsGatekeeper.GetText(Texts.Clearance);
        case Season.Storm: return TextsGatekeeper.GetText(Texts.Storm);
        default: throw new NotImplementedException(s.ToString());
      }
    }

    /// <summary>
    /// Each of the four quarters maps to its own Quarter key, and any unlisted value throws like
    /// the Season overload.
    /// </summary>
    public static string Localize(this SeasonQuarter q)
    {
      switch (q)
      {
        case SeasonQuarter.First: return TextsGatekeeper.GetText(Texts.Quarter1);
        case SeasonQuarter.Second: return TextsGatekeeper.GetText(Texts.Quarter2);
        case SeasonQuarter.Third: return TextsGatekeeper.GetText(Texts.Quarter3);
        case SeasonQuarter.Fourth: return TextsGatekeeper.GetText(Texts.Quarter4);
        default: throw new NotImplementedException(q.ToString());
      }
    }
  }
}
