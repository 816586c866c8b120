/*
 * Names four screen corners and Full, numbered 0 to 4.
 */
namespace Rendania.View.UI
{
    public enum HUDPart { LowerLeft, LowerRight, UpperLeft, UpperRight, Full }
}
