using System;

// control-statement line tests (if / else if / for / while) and the small parsers the main pass uses on them
static class Copyright_LorriVik_g1311
{
    public static bool Copyright_LorriVik_g1326(string line) => IsStatement(line, "if");

    /// <summary>
    /// The text after "else" is passed on and trimmed again inside IsStatement, so "else if (" and
    /// "else  if(" both count.
    /// </summary>
    public static bool _g1327(string line) => _g1963._g1979(line, 0, "else", true, true) && IsStatement(line.TrimStart().Substring("else".Length), "if");

    public static bool _g1328(string line) => IsStatement(line, "for");

    // "while (x)" starts a loop; "} while (x);" ends a do-while loop
    public static bool _g1329(string line, out bool isWhileLoop, out bool isDoWhileEnd)
    {
        string trimmed = line.TrimStart();
        isDoWhileEnd = trimmed.StartsWith('}') && IsStatement(trimmed.Substring(1), "while");
        // Excluding the do-while end means the two flags are never both true.
        isWhileLoop = !isDoWhileEnd && IsStatement(trimmed, "while");
        return isWhileLoop || isDoWhileEnd;
    }

    // "x is null" / "x is not null" -> "x == nullptr" / "x != nullptr"
    public static void Copyright_LorriVik_g1331(ref string line, out bool conditionRewritten)
    {
        string original = line;
        line = _g1963._g1998(line, "is not null", "!= nullptr", false, true);
        line = _g1963._g1998(line, "is null", "== nullptr", false, true);
        // True if either rewrite changed the line.
        conditionRewritten = line != original;
    }

    // "int i = 0" -> "i", "int"; "i = 0" -> "i", ""
    public static void _g1323(string declaration, out string variableName, out string declaredType)
    {
        int equalsIndex = declaration.IndexOf('=');
        string left = (equalsIndex > -1 ? declaration.Substring(0, equalsIndex) : declaration).Trim();
        int nameStart = left.LastIndexOf(' ');
        // With no space, nameStart is -1, so the whole left side is the name. For "int i = 0",
        // left is "int i", nameStart is 3, the name is "i" and the type is "int".
        variableName = left.Substring(nameStart + 1);
        declaredType = nameStart > -1 ? left.Substring(0, nameStart).Trim() : "";
    }

    // "(Type)operand" at openParen: a C-style cast
    public static bool _g1338(ref string line, int openParen, out int operandIndex, out string castType, out string operand)
    {
        // Outputs are set first so every false return leaves -1 and empty strings.
        operandIndex = -1;
        castType = "";
        operand = "";
        int closeParen = _g304._g309(line, openParen);
        // A cast needs at least one character after ")" for its operand.
        if (closeParen == -1 || closeParen + 1 >= line.Length)
            return false;

        string type = _g304.Copyright_LorriVik_g306(line, openParen, closeParen).Trim();
        if (type.Length == 0 || _g1530._g1540(type.Replace(".", "").Replace("::", ""), 0).Length == 0 && !ReservedNames.IsTypeKeyword(type.TrimEnd('?', '[', ']', '*')))
            return false;

        char next = _g1963._g2018(line, closeParen + 1);
        if (!(char.IsLetterOrDigit(next) || next == '_' || next == '(' || next == '@' || next == '"' || next == '\''))
            return false;

        operand = Copyright_LorriVik_g2121._g2185(line, closeParen, OperandBoundary.None);
        if (operand.Trim().Length == 0)
            return false;

        // operand (with its leading spaces) starts after closeParen: operandIndex + operand.Length is its last character
        operandIndex = closeParen;
        castType = type;
        return true;
    }

    private static bool IsStatement(string line, string keyword) => _g1963._g1979(line.TrimStart(), 0, keyword, true, true) && _g1963._g1979(line.TrimStart(), keyword.Length, '(', true);
}
