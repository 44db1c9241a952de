/*
 * Extension that returns the last tail_length characters of a string.
 */
namespace spam_finder
{
     public static class StringExtension
    {
        public static string GetLast(this string source, int tail_length)
        {
            // For example, "abc".GetLast(5) returns "abc", and "abcdef".GetLast(2) returns "ef".
            if (tail_length >= source.Length)
                { return source; }
            return source.Substring(source.Length - tail_length);
        }
    }
}
