// numbered names of the comment helpers (Comments)
public static class _g330
{
	/// <summary>
	/// Constants equal to Comments.SourceMarker and Comments.TargetMarker.
	/// </summary>
	public const string _g332 = Comments.SourceMarker;
	public const string _g333 = Comments.TargetMarker;
	/// <summary>
	/// Passes line by ref and comment by out straight to ExtractTrailingComment.
	/// </summary>
	public static void _g339(ref string line, out string comment) => Comments.ExtractTrailingComment(ref line, out comment);
	public static string Copyright_LorriVik_g341(string line) => Comments.CommentOutLine(line);
}
