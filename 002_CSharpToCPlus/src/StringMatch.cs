/*
 * Forwards plain text matching to TextUtil and comment handling to Comments.
 */
using System;

// the text helpers (TextUtil, Comments) under the names SourceInfoPass uses
public static class StringMatch
{
	public static bool StartsWith(string text, string value) => TextUtil.StartsWith(text, value);
	public static int IndexOf(string text, string value) => TextUtil.IndexOf(text, value);
	/// <summary>
	/// Counts as found when TextUtil.IndexOf returns more than -1.
	/// </summary>
	public static bool Contains(string text, string value) => TextUtil.IndexOf(text, value) > -1;
}

public static class CommentParser
{
	/// <summary>
	/// Both constants equal Comments.SourceMarker, so a test for one also matches the other.
	/// </summary>
	public const string CommentToken = Comments.SourceMarker;
	public const string DisabledLineMarker = Comments.SourceMarker;
	public static void Split(ref string line, out string comment) => Comments.ExtractTrailingComment(ref line, out comment);
	public static string CommentOut(string line) => Comments.CommentOutLine(line);
}
