/*
 * Three levels in the order None, Info, All, valued zero to two.
 */
namespace Rendania.Model.Configs
{
    public enum LogLevel
    {
        None,
        Info,
        All
    }
}
