using System;

namespace IniParser
{
    /// <summary>
    /// Simplifies the assertions
    /// </summary>
    internal static class Assert
    {
        /// <summary>
        /// Asserts if a specified string does not have blank spaces inside
        /// </summary>
        /// <param name="s"></param>
        internal static bool StringHasNoBlankSpaces(String s)
        {
            // Only the space character counts, so tabs pass. Throws on null. Returns a result and
            // does not throw when a space is found.
            return !s.Contains(" ");
        }
    }
}
