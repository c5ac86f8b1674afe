using System.Collections.Generic;

// the line that clean-up is working on, for the notes and the error path
internal static class LineState
{
    internal static string CurrentLine { get; set; } = "";
    internal static string OriginalLine { get; set; } = "";
}

// settings of the conversion run that clean-up reads
internal sealed class ConverterSession
{
    internal static ConverterSession Current { get; } = new ConverterSession();

    // when set (a whole project), "global using" lines are gathered for all files instead of being kept as plain usings
    internal bool CollectGlobalUsings { get; set; }
}

// the "global using" directives gathered from a project
internal static class GlobalUsings
{
    internal static List<(string Name, bool IsStatic, string Alias)> Entries { get; } = [];

    internal static void Add(string name, bool isStatic, string alias)
    {
        if (!Entries.Contains((name, isStatic, alias)))
            Entries.Add((name, isStatic, alias));
    }
}

internal static class UserSettings
{
    internal static List<KeyValuePair<string, string>> Replacements => Options.Current.UserReplacements;
}

// the user's own text replacements, applied to the C# input
internal static class UserReplacements
{
    // replacements whose text spans lines are made on the whole input
    internal static void Prepare(ref string code)
    {
        foreach (var replacement in UserSettings.Replacements)
        {
            if (replacement.Key.Length > 0 && replacement.Key.IndexOf('\n') > -1)
                code = code.Replace(replacement.Key, replacement.Value);
        }
    }

    // the others line by line; true when the line changed
    internal static bool TryApply(ref string line)
    {
        string original = line;
        foreach (var replacement in UserSettings.Replacements)
        {
            if (replacement.Key.Length > 0 && replacement.Key.IndexOf('\n') == -1)
                line = line.Replace(replacement.Key, replacement.Value);
        }
        return line != original;
    }
}
