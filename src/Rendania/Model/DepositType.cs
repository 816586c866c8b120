/*
 * Three deposit sizes, Small to Gigantic as values zero to two.
 */
namespace Rendania.Model
{
    public enum DepositType
    {
        Small,
        Large,
        Gigantic,
    }
}
