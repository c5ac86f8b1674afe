using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

// A 'using static Type;' import: C++ has none, so the type's static members (and enum members) used without
// qualification are qualified with the type.
internal sealed class _g753
{
    private readonly string typeName;
    private readonly string genericPart;
    private readonly List<string> memberNames = new List<string>();
    private readonly string namespaceName;

    public _g753(string typeName, string genericPart, List<BaseTypeReference> enumMembers, List<string> staticMemberNames, string namespaceName, bool checkOnly)
    {
        this.typeName = typeName;
        this.genericPart = genericPart;
        this.namespaceName = namespaceName;
        if (enumMembers != null)
        {
            foreach (BaseTypeReference member in enumMembers)
                memberNames.Add(member.Name);
        }
        if (staticMemberNames != null)
            memberNames.AddRange(staticMemberNames);
        // Qualifying is switched off in check-only mode, and when neither the enum members nor the
        // static member names yielded a name, since then there is nothing to qualify.
        Copyright_LorriVik_g756 = !checkOnly && memberNames.Count > 0;
    }

    // there are members to qualify
    public bool Copyright_LorriVik_g756 { get; }

    /// <summary>
    /// Dots in the type name become C++ scope operators, e.g. "System.Math" with an empty generic
    /// part gives "System::Math::".
    /// </summary>
    private string Qualifier => typeName.Replace(".", "::") + genericPart + "::";

    // qualify the members used without qualification in the line
    public void Copyright_LorriVik_g486(ref string code, bool isDeclaration)
    {
        foreach (string member in memberNames)
        {
            int position = -1;
            // The search starts at -1 + 1 = 0, and each later search starts one past the previous
            // position.
            while ((position = _g1963._g2005(code, member, position + 1, true)) > -1)
            {
                char before = _g1963._g2020(code, position - 1);
                // The position > 1 check keeps the two-character Substring in range for names at
                // the start of the line.
                bool isQualified = before == '.' || (position > 1 && (code.Substring(position - 2, 2) == "::" || code.Substring(position - 2, 2) == "->"));
                // a declaration of the same name (a parameter or local) is not a use
                bool isDeclared = isDeclaration && Regex.IsMatch(code.Substring(position + member.Length), @"^\s*(=|;|,|\))") && char.IsLetterOrDigit(before);
                if (!isQualified && !isDeclared)
                {
                    code = code.Insert(position, Qualifier);
                    // Stepping past the inserted qualifier keeps the same occurrence from being
                    // found and qualified twice.
                    position += Qualifier.Length;
                }
                // With the +1 in the next search, this resumes just after the name.
                position += member.Length - 1;
            }
        }
    }

    // the import itself has no C++ counterpart
    public void _g487(ref string code)
    {
        string import = (namespaceName.Length > 0 ? namespaceName + "." : "") + typeName + genericPart;
        // The whole line goes, including its line break, and Regex.Escape makes the dots match
        // literally, e.g. namespace "System" and type "Math" remove "using static System.Math;".
        code = Regex.Replace(code, @"^[ \t]*using\s+static\s+" + Regex.Escape(import) + @"\s*;[ \t]*\r?\n?", "", RegexOptions.Multiline);
    }
}
