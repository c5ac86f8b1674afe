using System;
using System.Collections.Generic;

namespace CSharpToCPlusLogic
{
    // generic type-argument text of a line: joining split generic declarations, normalising spacing,
    // and the C# type arguments pending for the current type
    internal static class _g1704
    {
        // the pending type arguments of the current type when the type is the current one
        public static IReadOnlyList<Copyright_LorriVik_g1676> Copyright_LorriVik_g1711(string dataType, string genericType, BaseTypeRef typeInfo)
        {
            // Null, not an empty list, when dataType is neither of the two scope values.
            return dataType == ScopeStack.Instance._g1908() || dataType == ScopeStack.Instance._g1917 ? ScopeStack.Instance.PendingItems : null;
        }

        // "List< int >" -> "std::vector<int>", "Dictionary<string,int>" -> "std::unordered_map<string, int>":
        // a generic .NET type (not a project type) takes its C++ name before the line is classified
        public static void _g1713(ref string line)
        {
            for (int openIndex = line.IndexOf('<'); openIndex > 0; openIndex = line.IndexOf('<', openIndex + 1))
            {
                // A '<' that does not follow an identifier character, as in "a < b", is skipped.
                if (!char.IsLetterOrDigit(line[openIndex - 1]) && line[openIndex - 1] != '_')
                    continue;

                int closeIndex = _g304._g327(line, openIndex);
                if (closeIndex == -1)
                    continue;

                string typeName = _g1530._g1537(line, openIndex - 1);
                string cppName = Copyright_LorriVik_g1426._g1445(typeName);
                int nameIndex = openIndex - typeName.Length;
                // Only an unqualified name is renamed, and never one the project declares as a
                // class or interface.
                if (cppName.Length > 0 && (nameIndex == 0 || line[nameIndex - 1] != '.') && !MemberRegistry.Instance.IsClass(typeName, -1) && !MemberRegistry.Instance.IsInterface(typeName, -1))
                {
                    line = line.Substring(0, nameIndex) + cppName + line.Substring(openIndex);
                    // "List" becoming "std::vector" adds 7 characters, so both indices move by 7
                    // and still point at the same '<' and '>'.
                    openIndex += cppName.Length - typeName.Length;
                    closeIndex += cppName.Length - typeName.Length;
                }

                List<string> arguments = _g1963._g1999(line.Substring(openIndex + 1, closeIndex - openIndex - 1), ',', false);
                string normalised = "<" + string.Join(", ", arguments.ConvertAll(argument => argument.Trim())) + ">";
                line = line.Substring(0, openIndex) + normalised + line.Substring(closeIndex + 1);
            }
        }

        // a generic type split over lines ("Dictionary<string," / "int> map;") is joined on the first line
        public static void _g1714(ref string line, List<string> lines, int index)
        {
            while (index + 1 < lines.Count && line.TrimEnd().EndsWith(',') && _g1963.Copyright_LorriVik_g2016(line, '<') > _g1963.Copyright_LorriVik_g2016(line, '>'))
            {
                line = line.TrimEnd() + " " + lines[index + 1].Trim();
                // The joined line is marked "ignore" rather than removed, so the indices of later
                // lines stay valid.
                lines[index + 1] = "ignore";
                index++;
            }
        }
    }
}
