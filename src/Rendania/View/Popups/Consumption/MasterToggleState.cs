/*
 * Three-state master toggle: none, mixed, or all, numbered 0 to 2.
 */
namespace Rendania.View.Popups.Consumption
{
    public enum MasterToggleState { None, Mixed, All }
}
