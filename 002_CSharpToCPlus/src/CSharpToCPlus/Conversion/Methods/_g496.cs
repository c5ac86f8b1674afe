/// <summary>
/// Lifts partial class, struct and interface declarations out of one file's text and stores them in
/// a shared dictionary keyed by namespace-qualified name plus generic arity, merging with entries
/// collected from other files. A line walk tracks namespace nesting with a stack and a
/// BraceCounter. Lines before the first declaration become leading lines for every partial type
/// found, and comments just before each later declaration attach to that declaration. Non-partial
/// types, delegates and enums mark the file as also containing other types. The code is rewritten
/// without the partial blocks only when both kinds are present; a file with nothing but partial
/// types is left unchanged and flagged through onlyPartialTypes.
/// </summary>
internal static class PartialTypeCollector
{
    public static void CollectPartialTypes(ref string code, string filePath, System.Text.Encoding encoding, System.Collections.Generic.Dictionary<string, TypeDeclarationInfo> partialTypes, out bool foundPartialTypes, out bool onlyPartialTypes)
    {
        foundPartialTypes = false;
        onlyPartialTypes = false;
        bool hasOtherTypes = false;

        System.Text.StringBuilder output = new System.Text.StringBuilder(code.Length);

        string trailingComment = "";
        System.Collections.Generic.List<string> lines = _g1963._g1978(code);
        System.Collections.Generic.List<string> leadingLines = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> pendingComments = new System.Collections.Generic.List<string>();
        System.Collections.Generic.Stack<string> namespaces = new System.Collections.Generic.Stack<string>();
        BraceCounter braceCounter = new BraceCounter();

        bool afterFirstDeclaration = false;

        // The index starts at -1 and is incremented at the top of the loop, so after lineIndex is
        // set to a block's end, continue resumes on the line after that block.
        for (int lineIndex = -1; lineIndex < lines.Count - 1;)
        {
            // Cancelling returns before the end, so code is left unchanged while partialTypes may
            // already hold entries.
            if (AppCore.CancelRequested)
                return;

            lineIndex++;

            string line = lines[lineIndex];

            bool isCode;
            // After the first declaration, comment lines, and blank lines that follow a comment,
            // are gathered into pendingComments for the next partial type. They are still written
            // to the output like any other line.
            if (afterFirstDeclaration)
            {
                if (_g1963._g1979(line, 0, _g330._g332, true, true))
                {
                    pendingComments.Add(line);
                    isCode = false;
                }
                else if (string.IsNullOrWhiteSpace(line))
                {
                    if (pendingComments.Count > 0)
                        pendingComments.Add(line);
                    isCode = false;
                }
                else
                    isCode = true;
            }
            else if (_g1963._g1979(line, 0, _g517._g567 + " ", true, true))
            {
                leadingLines.Add(line);
                isCode = false;
            }
            else if (_g1963._g1979(line, 0, _g330._g332, true, true))
            {
                leadingLines.Add(line);
                isCode = false;
            }
            else if (string.IsNullOrWhiteSpace(line))
            {
                leadingLines.Add(line);
                isCode = false;
            }
            else
                isCode = true;

            if (isCode)
            {
                // The trailing comment is taken off before the structural checks and put back when
                // the line is written out.
                _g330._g339(ref line, out trailingComment);

                // Only a line consisting of nothing but "{" is counted.
                if (line.Trim() == "{")
                    braceCounter._g1344();
                else if (line.TrimStart().StartsWith('}'))
                {
                    // Closing braces are counted only inside a namespace. When Depth returns to 0,
                    // the innermost namespace is popped and the counter reset.
                    if (namespaces.Count > 0)
                    {
                        braceCounter._g1345();

                        if (braceCounter.Depth == 0)
                        {
                            namespaces.Pop();
                            braceCounter._g1343();
                        }
                    }
                }
                else if (StatementSupport.IsDelegateLine(line) || StatementSupport.IsEnumHeader(line))
                {
                    hasOtherTypes = true;
                    afterFirstDeclaration = true;
                }
                else if (BlockFinder.Copyright_LorriVik_g506(line, lines, lineIndex))
                {
                    if (_g1963._g1979(line, 0, _g517._g545 + " ", true, true))
                    {
                        // The namespace name is pushed so that later type keys are built from the
                        // enclosing namespaces.
                        namespaces.Push(StatementSupport.GetNamespaceName(line));
                        braceCounter._g1342();
                        afterFirstDeclaration = true;
                    }
                    else
                    {
                        bool isClass = false, isStruct = false, isInterface = false;

                        if (StatementSupport.IsClassHeader(line))
                            isClass = true;
                        else if (StatementSupport.IsStructHeader(line))
                            isStruct = true;
                        else if (StatementSupport.IsInterfaceHeader(line))
                            isInterface = true;

                        if (isClass || isStruct || isInterface)
                        {
                            afterFirstDeclaration = true;

                            // A header without "partial" is a normal type and stays in the output.
                            if (_g1963._g2005(line, "partial", 0, true) == -1)
                                hasOtherTypes = true;
                            else
                            {
                                string namespaceName = Copyright_LorriVik_g2121.Copyright_LorriVik_g2206(namespaces);

                                string typeName;
                                TypeKind typeKind;

                                if (isClass)
                                {
                                    typeName = StatementSupport.GetClassName(line);
                                    typeKind = TypeKind.ClassType;
                                }
                                else if (isStruct)
                                {
                                    typeName = StatementSupport.GetStructName(line);
                                    typeKind = TypeKind.DotNetStructType;
                                }
                                else
                                {
                                    typeName = StatementSupport.GetInterfaceName(line);
                                    typeKind = TypeKind.InterfaceType;
                                }

                                StatementSupport.SplitTypeHeader(line, out string declarationStart, out string genericParameters, out string inheritance, out string constraints);

                                // Example: class Order<T> in namespace App.Models gets the key
                                // "App.Models.Order - generic"; with two type parameters it gets
                                // "App.Models.Order - generic 2".
                                string key;
                                if (namespaceName.Length > 0)
                                    key = namespaceName + "." + typeName;
                                else
                                    key = typeName;

                                if (genericParameters.Length > 0)
                                {
                                    int genericCount = _g1963._g1999(_g304._g305(genericParameters, 0), ',', false).Count;
                                    if (genericCount == 1)
                                        key += " - generic";
                                    else
                                        key += " - generic " + genericCount;
                                }

                                // endIndex marks where the block ends and where the walk resumes;
                                // bodyLines receives the block's lines through BlockFinder._g515.
                                int endIndex = BlockFinder._g507(lines, lineIndex + 1);

                                System.Collections.Generic.List<string> bodyLines =
                                    new System.Collections.Generic.List<string>();

                                BlockFinder._g515(lines, lineIndex, bodyLines);

                                // A key already seen, for example from another file, is merged
                                // into the existing TypeDeclarationInfo instead of replaced.
                                if (partialTypes.ContainsKey(key))
                                    partialTypes[key].Merge(declarationStart, genericParameters, constraints, leadingLines, pendingComments, inheritance, bodyLines);
                                else
                                    partialTypes.Add(key, new TypeDeclarationInfo(typeKind, declarationStart, genericParameters, constraints, leadingLines, pendingComments, inheritance, bodyLines, namespaces, filePath, encoding));

                                // leadingLines is not cleared, so every partial type in this file
                                // receives the same leading lines.
                                pendingComments.Clear();
                                bodyLines.Clear();

                                // Jumping past the block means none of the partial type's lines
                                // reach the output.
                                lineIndex = endIndex;

                                foundPartialTypes = true;
                                continue;
                            }
                        }
                    }
                }
            }

            // Lines are joined with "\r\n", with no separator before the first line.
            if (lineIndex == 0)
                output.Append(line);
            else
                output.Append("\r\n" + line);

            if (trailingComment.Length > 0)
            {
                output.Append(" " + _g330._g332 + trailingComment);
                trailingComment = "";
            }
        }

        if (foundPartialTypes)
        {
            // Code is replaced only when other types remain; otherwise there is nothing worth
            // keeping in the file.
            if (hasOtherTypes)
                code = output.ToString();
            else
                onlyPartialTypes = true;
        }
    }
}
