/*
 * Ranks alert severity from None through Info and Warning to Critical with implicit values zero to
 * three, so numeric comparison follows that order.
 */
namespace Rendania.Services.Monitors {
public enum AlertSeverity {
  None,
  Info,
  Warning,
  Critical
}
}
