using System;
using System.Globalization;

// numeric literal tests and parsing
internal static class Copyright_LorriVik_g1796
{
	// any numeric literal: "1", "-2", "0x1F", "1.5f", "10UL"
	public static bool _g1799(string text) => Copyright_LorriVik_g1801(text) || _g1808(text);

	// an integer literal (decimal, hex or binary, with an optional sign and suffix)
	public static bool Copyright_LorriVik_g1801(string text)
	{
		text = text.Trim().TrimStart('-', '+').Replace("_", "");
		if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			return text.Length > 2 && long.TryParse(TrimIntegerSuffix(text.Substring(2)), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);
		if (text.StartsWith("0b", StringComparison.OrdinalIgnoreCase))
			return text.Length > 2 && TrimIntegerSuffix(text.Substring(2)).Trim('0', '1').Length == 0;

		text = TrimIntegerSuffix(text);
		return text.Length > 0 && ulong.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out _);
	}

	// a floating-point literal: "1.5", "2e10", "3f", "4.0m"
	public static bool _g1808(string text)
	{
		text = text.Trim().TrimStart('-', '+').Replace("_", "");
		if (text.Length > 1 && "fFdDmM".IndexOf(text[text.Length - 1]) > -1 && !text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			text = text.Substring(0, text.Length - 1);

		return text.Length > 0 && char.IsDigit(text[0]) | text[0] == '.' && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
	}

	// the value of an integer literal (0 when it is none)
	public static int _g1823(string text)
	{
		text = TrimIntegerSuffix(text.Trim().Replace("_", ""));
		if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			return int.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int hexValue) ? hexValue : 0;

		return int.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out int value) ? value : 0;
	}

	private static string TrimIntegerSuffix(string text) => text.TrimEnd('u', 'U', 'l', 'L');
}
