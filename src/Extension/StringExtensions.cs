/*
 * Null-tolerant string helpers: whitespace-only text counts as empty, HasValue is its negation,
 * and GetString turns null into an empty string.
 */
namespace NORRIRIA.Extension
{
    public static class StringExtensions
    {
        public static bool IsEmpty(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool HasValue(string value)
        {
            return !IsEmpty(value);
        }

        public static string GetString(object value)
        {
            return value == null ? string.Empty : value.ToString();
        }
    }
}
