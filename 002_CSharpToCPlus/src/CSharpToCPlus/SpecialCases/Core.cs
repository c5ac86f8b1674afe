namespace CSharpToCPlus
{
    // the ordinal string helpers (TextUtil) under the name TypeContextInfo uses
    public static class Core
    {
        /// <summary>
        /// The argument order follows TextUtil.EndsWith: the text first, then the suffix.
        /// </summary>
        public static bool StringEndsWith(string text, string value) => TextUtil.EndsWith(text, value);
    }
}
