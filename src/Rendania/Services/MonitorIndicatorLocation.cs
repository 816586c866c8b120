/*
 * Lists the UI places a monitor indicator can target. None is the first member and so the enum's
 * default value.
 */
namespace Rendania.Services {
public enum MonitorIndicatorLocation {
  None,
  OrdersButton,
  SeasonRewardsButton,
  ReputationRewardsButton,
  NewcomersButton,
  MarkTreesButton,
  HostilityHUD,
  UnmarkTreesButton
}
}
