/*
 * Rewrites single declaration lines in place. ConvertAutoPropertyToField turns an auto-property
 * into a field, unless the name is dotted or belongs to an interface of a base type.
 * SplitChainedAssignment breaks "a = b = value" into two statements when the value's type
 * qualifies, inserting the outer assignment as a new line after the current one. Both methods
 * return true only when they changed the line.
 */
using System.Collections.Generic;

internal static class VariableConversions
{
    /// <summary>
    /// Example: "public int Count { get; } = 5;" has no "set;", so it is read-only; the text after
    /// the closing brace is "= 5;", giving "public int Count = 5;" before the readonly step.
    /// </summary>
    public static bool ConvertAutoPropertyToField(ref string line, ref LineType declarationKind, IReadOnlyList<string> baseTypes)
    {
        int braceIndex = line.IndexOf('{');

        if (braceIndex > -1)
        {
            string propertyName = _g1530._g1537(line.Substring(0, braceIndex).TrimEnd(), -1);

            // Dotted names are explicit interface implementations and stay properties.
            if (propertyName.IndexOf('.') > -1)
                return false;

            // If any base type's interface methods, as listed by MemberRegistry, include a member
            // with this name, the line stays a property.
            if (baseTypes != null && baseTypes.Count > 0)
            {
                foreach (string baseType in baseTypes)
                {
                    Copyright_LorriVik_g2121._g2162(baseType, out var baseTypeName, out var genericPart);

                    IReadOnlyList<MethodSymbol> members =
                        MemberRegistry.Instance.GetInterfaceMethods(baseTypeName,
                        _g1512
                            .Copyright_LorriVik_g1521(genericPart));

                    if (members != null)
                    {
                        foreach (MethodSymbol member in members)
                        {
                            if (member._g268._name == propertyName)
                                return false;
                        }
                    }
                }
            }

            // The property counts as read-only when no "set;" appears anywhere in the line.
            bool isReadOnly = _g815.Copyright_LorriVik_g826(line, "set;") == -1;

            int closeIndex = _g304._g309(line, braceIndex);

            string initializer;
            if (closeIndex > -1)
            {
                if (closeIndex < line.Length - 1)
                    initializer = line.Substring(closeIndex + 1).TrimStart();
                else
                    initializer = "";
            }
            else
                return false;

            if (initializer.Length > 0)
                line = line.Substring(0, braceIndex).TrimEnd() + " " + initializer;
            else
                line = line.Substring(0, braceIndex).TrimEnd() + ";";

            declarationKind = LineType.FieldDeclaration;

            // Fields cannot be override or virtual, so both modifiers are removed.
            int overrideIndex = _g1963._g2005(line, "override ", 0, true);
            if (overrideIndex > -1)
                line = line.Remove(overrideIndex, "override ".Length);
            line = _g1963._g1998(line, "virtual ", "", false, true);

            // Read-only properties become readonly fields. Without an access modifier, "private
            // readonly " is inserted after the prefix taken from _g1963._g1974.
            if (isReadOnly && _g815.Copyright_LorriVik_g826(line, "readonly") == -1)
            {
                string accessModifier = StatementSupport.GetAccessModifier(line);

                if (accessModifier.Length > 0)
                    line = _g1963._g1998(line, accessModifier, accessModifier + " readonly", false, true);
                else
                    line = _g1963._g1974(line) + "private readonly " + line.TrimStart();
            }

            return true;
        }

        return false;
    }

    public static bool SplitChainedAssignment(ref string line, List<string> lines, int lineIndex, ref int insertIndex, bool skip)
    {
        // Not attempted when skip is set, when the line has no '=', or when BlockFinder sees the
        // line as opening a block.
        if (!skip && line.IndexOf('=') > -1 && !BlockFinder.Copyright_LorriVik_g506(line, lines, lineIndex))
        {
            int lastEquals = _g1963._g2007(line, '=', -1);
            if (lastEquals > -1 && !_g304.Copyright_LorriVik_g316(line, lastEquals, EnclosureKind.Curly))
            {
                char beforeLast = line[lastEquals - 1];
                // Skipping '=' preceded by '=', '!', '<' or '>' rules out ==, !=, <= and >= as
                // assignments; the same test is applied to the previous '='.
                if (beforeLast != '=' && beforeLast != '!' && beforeLast != '<' && beforeLast != '>')
                {
                    int previousEquals = _g1963._g2007(line, '=', lastEquals - 1);
                    if (previousEquals > -1 && !_g304.Copyright_LorriVik_g316(line, previousEquals, EnclosureKind.Curly))
                    {
                        char beforePrevious = line[previousEquals - 1];
                        if (beforePrevious != '=' && beforePrevious != '!' && beforePrevious != '<' && beforePrevious != '>')
                        {
                            string valueType = Copyright_LorriVik_g2121._g2184(line, lastEquals, OperandBoundary.None).Trim();

                            if (valueType.Length > 0)
                            {
                                bool isReferenceType = false;

                                // For an array type, the element type before the matching '[' is
                                // checked; it qualifies when either MemberRegistry check on that
                                // element type succeeds.
                                if (valueType.EndsWith(']'))
                                {
                                    string elementType;
                                    int bracketIndex = _g304._g315(valueType, valueType.Length - 1);
                                    if (bracketIndex > -1)
                                        elementType = valueType.Substring(0, bracketIndex).TrimEnd();
                                    else
                                        elementType = valueType;

                                    isReferenceType = MemberRegistry.Instance.Copyright_LorriVik_g131(elementType) || MemberRegistry.Instance.IsVariableAssigned(elementType);
                                }
                                else if (TypeLookup.TryGetEnumIsNumber(valueType, out var isReference))
                                    isReferenceType = isReference;

                                // Example: "a = b = new Foo[3];" becomes "b = new Foo[3];",
                                // followed by an inserted line "a = b;", so b is assigned before a
                                // copies it.
                                if (isReferenceType)
                                {
                                    // insertIndex is advanced first, so repeated splits put their
                                    // new lines in order after one another.
                                    insertIndex = insertIndex + 1;

                                    lines.Insert(insertIndex, _g1963._g1977 + line.Substring(0, lastEquals).Trim() + ";");

                                    line = _g1963._g1974(line) + line.Substring(previousEquals + 1).TrimStart();

                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }
}
