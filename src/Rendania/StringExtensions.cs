/*
 * Short names for string.IsNullOrEmpty and its negation, as extension methods.
 */
namespace Rendania
{
    public static class StringExtensions
    {
        public static bool IsNone(this string text) => string.IsNullOrEmpty(text);

        public static bool IsNotNone(this string text) => !string.IsNullOrEmpty(text);
    }
}
