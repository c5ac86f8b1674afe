using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

// The user's own translations (Options.TranslatedDictionary), applied by the final pass: empty unless the user fills them.
public sealed class TranslationDictionary
{
	// whole words or phrases and their replacements
	public Dictionary<string, string> Translations { get; } = new Dictionary<string, string>();

	// regular expressions and their replacements
	public List<KeyValuePair<string, string>> RegexTranslations { get; } = new List<KeyValuePair<string, string>>();

	// whole lines (trimmed) converted by hand; a replacement of "ignore" drops the line, or the block it opens
	public Dictionary<string, string> ManualLineConversions { get; } = new Dictionary<string, string>();

	// types converted by hand: C++ type name and the declaration text to put before the code that uses it
	public Dictionary<string, string> ManualTypeDeclarations { get; } = new Dictionary<string, string>();

	public bool HasManualTypes
	{
		get
		{
			return ManualTypeDeclarations.Count > 0;
		}
	}

	public void ApplyTranslations(ref string line, List<string> lines, int lineIndex, bool isComment)
	{
		line = ApplyTranslationsFromString(line);
	}

	public string ApplyTranslationsFromString(string text)
	{
		foreach (KeyValuePair<string, string> translation in Translations)
		{
			// The Contains test skips the regex for keys that cannot match. The lookarounds then
			// replace whole words only, so the key "Count" leaves "Counter" alone. Each "$" in the
			// value is doubled so it is inserted literally and not read as a group reference.
			if (text.Contains(translation.Key))
				text = Regex.Replace(text, @"(?<![\w])" + Regex.Escape(translation.Key) + @"(?![\w])", translation.Value.Replace("$", "$$"));
		}
		return text;
	}

	public void ApplyRegexTranslations(ref string line)
	{
		foreach (KeyValuePair<string, string> translation in RegexTranslations)
		{
			// Patterns run in list order, each on the result of the one before. Replacements keep
			// regex syntax, so "$1" in a value inserts the first group.
			line = Regex.Replace(line, translation.Key, translation.Value);
		}
	}

	// the declarations of hand-converted types that a line uses are put before the code (once)
	public void GrabManualTypeDeclarations(string line, List<string> lines, int lineIndex)
	{
		foreach (KeyValuePair<string, string> manualType in ManualTypeDeclarations)
		{
			// Checking the text gathered so far adds each declaration only once, however many
			// lines use the type.
			if (Regex.IsMatch(line, @"(?<![\w])" + Regex.Escape(manualType.Key) + @"(?![\w])") && !Options.ManuallyConvertedTypes.TypeDeclarationLines.Contains(manualType.Value))
				Options.ManuallyConvertedTypes.TypeDeclarationLines += manualType.Value + "\r\n\r\n";
		}
	}

	public void ManuallyConvertLine(ref string line, List<string> lines, ref int lineIndex, out bool isIgnoreBlock)
	{
		isIgnoreBlock = false;
		if (ManualLineConversions.Count == 0 || !ManualLineConversions.TryGetValue(line.Trim(), out string replacement))
			return;

		if (replacement != "ignore")
		{
			// The original indentation is kept: "    foo();" mapped to "bar();" becomes "
			// bar();".
			line = line.Substring(0, line.Length - line.TrimStart().Length) + replacement;
			return;
		}

		isIgnoreBlock = true;
		// A block is skipped only when the next trimmed line is exactly "{". lineIndex moves to
		// the line where the brace count drops back to zero. For "{", "x;", "}" it stops on the
		// "}".
		if (lineIndex + 1 < lines.Count && lines[lineIndex + 1].Trim() == "{")
		{
			int depth = 0;
			for (int i = lineIndex + 1; i < lines.Count; i++)
			{
				// Split gives one piece more than there are separators, so this adds the opening
				// braces minus the closing braces on the line.
				depth += lines[i].Split('{').Length - lines[i].Split('}').Length;
				if (depth <= 0)
				{
					lineIndex = i;
					break;
				}
			}
		}
	}
}

// Type names converted by hand (Options.ManuallyConvertedTypes), with the text to put before the .h and the .cpp code.
public sealed class ManualTypeConversions
{
	public Dictionary<string, string> TypeConversions { get; } = new Dictionary<string, string>();

	public string TypeDeclarationLines { get; set; } = "";

	public string PostTypeDeclarationLines { get; set; } = "";

	public string AdditionalHeaderImports { get; set; } = "";

	public void ApplyTypeConversions(ref string line, List<string> lines, int lineIndex)
	{
		foreach (KeyValuePair<string, string> typeConversion in TypeConversions)
		{
			// ':' is also excluded before the name, so an already qualified "std::X" is not
			// converted again.
			if (line.Contains(typeConversion.Key))
				line = Regex.Replace(line, @"(?<![\w:])" + Regex.Escape(typeConversion.Key) + @"(?![\w])", typeConversion.Value.Replace("$", "$$"));
		}
	}
}
