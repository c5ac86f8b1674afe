using System;

// C# (source) and C++ (target) line comments.
public static class Comments
{
    public const string SourceMarker = "//";
    public const string TargetMarker = "//";
    public const string LineComment = SourceMarker;
    public const string BlockComment = SourceMarker;

    // index of the "//" that starts a comment outside literals
    public static int IndexOfLineComment(string line)
    {
        return CodeText.IndexOfCode(line, SourceMarker, 0, true);
    }

    // cuts a trailing "//" comment off the line; comment gets the text after the marker ("" when there is none)
    public static void ExtractTrailingComment(ref string line, out string comment)
    {
        int commentIndex = IndexOfLineComment(line);
        if (commentIndex == -1)
        {
            comment = "";
            return;
        }
        comment = line.Substring(commentIndex + SourceMarker.Length);
        line = line.Substring(0, commentIndex).TrimEnd();
    }

    public static string CommentOutLine(string line)
    {
        return CodeText.GetLeadingWhitespace(line) + TargetMarker + line.TrimStart();
    }

    public static string CommentOutStatement(string line) => CommentOutLine(line);
    public static void SplitTrailingComment(ref string line, out string comment) => ExtractTrailingComment(ref line, out comment);
}
