namespace CSharpToCPlus
{
    // the comment symbol of the generated C++ (Comments) under the name RectangularVectorsFileGenerator uses
    internal static class LanguageSyntax
    {
        public const string LeftCommentSymbol = Comments.TargetMarker;
    }
}
