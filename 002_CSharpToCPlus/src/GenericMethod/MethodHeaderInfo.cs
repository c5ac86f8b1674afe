/*
 * Resolves the type that a generic argument, an array element or an indexer produces, and maps a
 * type to its C# type arguments. Each Try method fills three strings, the data type, the type
 * arguments and the array modifiers. When nothing resolves, it returns false and leaves all three
 * empty. useSemiActualType selects the TypeName's C# names instead of its C++ names.
 * TryResolveArrayElementType calls itself on ArrayElementType when the declared type has more
 * dimensions than the creation expression.
 */
using System;
using System.Collections.Generic;
using CSharpToCPlusPortLibrary;

namespace CSharpToCPlusLogic
{
    internal static class MethodHeaderInfo
    {
        /// <summary>
        /// Works only when the context has _g744 or _g745 set. Under _g745, a dotted name supplies
        /// a namespace; otherwise, under _g744, the name supplies generic names. _g1512's call then
        /// makes the final decision, adjusting the three values through ref.
        /// </summary>
        public static bool TryResolveGenericArgumentType(TypeName typeArgs, string name, out string dataTypeResult, out string templateTypeResult, out string modifiersResult, bool useSemiActualType = false)
        {
            if (typeArgs.Context._g744 || typeArgs.Context._g745)
            {
                string genericNames = "";
                string namespaceName = "";
                if (typeArgs.Context._g745 && name.IndexOf('.') > -1) //prioritize namespace for method
                {
                    namespaceName = Copyright_LorriVik_g2121._g2207(name);
                }
                else if (typeArgs.Context._g744)
                {
                    genericNames = _g1512._g1517(name);
                }
                string dataType; string templateType; string modifiers;
                // ArraySuffix is used as the modifiers in both branches; only the name and the
                // type arguments switch between C# and C++.
                if (useSemiActualType)
                {
                    dataType = typeArgs.CSharpName;
                    templateType = typeArgs.CSharpTypeArgs;
                    modifiers = typeArgs.ArraySuffix;
                }
                else
                {
                    dataType = typeArgs.CPlusName;
                    templateType = typeArgs.CPlusTypeArgs;
                    modifiers = typeArgs.ArraySuffix;
                }
                if (_g1512.Copyright_LorriVik_g1516(genericNames, typeArgs.Context, namespaceName, ref dataType, ref templateType, ref modifiers, useSemiActualType))
                {
                    dataTypeResult = dataType;
                    templateTypeResult = templateType;
                    modifiersResult = modifiers;
                    return true;
                }
            }
            dataTypeResult = ""; templateTypeResult = ""; modifiersResult = "";
            return false;
        }
        public static bool TryResolveArrayElementType(TypeName typeArgs, string declaredType, bool allowDelegate, out string dataType, out string templateType, out string modifiers, bool useSemiActualType = false)
        {
            // A declared type that does not end in ']' counts as one dimension.
            int dimsCount = 1;
            if (declaredType.EndsWith(']'))
            {
                int openBracketInd = _g304._g315(declaredType, declaredType.Length - 1);
                if (openBracketInd > -1)
                {
                    string dimensions = declaredType.Substring(openBracketInd);
                    dimsCount = 1 + _g1963._g2015(dimensions, "][");
                }
            }

            if (typeArgs.ArraySuffix.Length > 0)
            {
                int arrayCreationDimsCount = 1 + _g1963._g2015(typeArgs.ArraySuffix, "][");
                // The declared type has more dimensions than the creation expression. It is cut at
                // the index _g304._g310 returns, once per creation dimension, and what remains is
                // resolved against ArrayElementType. Finding no cut point abandons this path.
                if (dimsCount > arrayCreationDimsCount)
                {
                    string semiActualDataType = declaredType;
                    bool isEmptyDims = false;
                    for (int excess = 1; excess <= arrayCreationDimsCount; excess++)
                    {
                        int lastInd = semiActualDataType.Length - 1;
                        int ind = _g304._g310(semiActualDataType, lastInd);
                        if (ind == -1)
                        {
                            isEmptyDims = true;
                            break;
                        }
                        semiActualDataType = semiActualDataType.Substring(0, ind).TrimEnd();
                    }
                    if (!isEmptyDims && TryResolveArrayElementType(typeArgs.ArrayElementType, semiActualDataType, true, out dataType, out templateType, out modifiers, useSemiActualType))
                    {
                        return true;
                    }
                }

                // Otherwise the created type itself is the result, with empty modifiers, and the
                // method still returns true.
                if (useSemiActualType)
                {
                    dataType = typeArgs.CSharpName;
                    templateType = typeArgs.CSharpTypeArgs;
                    modifiers = "";
                }
                else
                {
                    dataType = typeArgs.CPlusName;
                    templateType = typeArgs.CPlusTypeArgs;
                    modifiers = "";
                }

                return true;
            }
            else if (typeArgs.CPlusTypeArgs.Length > 0)
            {
                // The element type comes from the type arguments. For several dimensions, each
                // pass peels one nesting level, going through the type arguments when there are no
                // modifiers, and stops early when nothing is left to peel.
                string regularType = _g1512._g1527(typeArgs.CPlusTypeArgs);
                if (regularType.Length > 0)
                {
                    try
                    {
                        if (dimsCount == 1)
                        {
                            Copyright_LorriVik_g2121._g2163(regularType, out dataType, out templateType, out modifiers);
                        }
                        else
                        {
                            dataType = ""; templateType = ""; modifiers = "";
                            string newFormattedString = regularType;
                            for (int d = 1; d <= dimsCount; d++)
                            {
                                Copyright_LorriVik_g2121._g2163(newFormattedString, out dataType, out templateType, out modifiers);

                                if (d < dimsCount)
                                {
                                    if (modifiers.Length > 0)
                                    {
                                        newFormattedString = dataType + templateType;
                                    }
                                    else
                                    {
                                        if (templateType.Length > 0) { newFormattedString = _g1512._g1527(templateType); }
                                        else { break; }
                                    }
                                }
                            }
                        }
                        return true;
                    }
                    catch
                    {
                        // Any exception from parsing falls back to the regular type on its own,
                        // and the method still returns true.
                        dataType = regularType; templateType = ""; modifiers = "";
                        return true;
                    }
                }
            }
            else if (allowDelegate && typeArgs.HasIndexer)
            {
                string signature;
                bool isDelegateName = false;
                if (declaredType.EndsWith(']'))
                {
                    int openBracketInd = _g304._g310(declaredType, declaredType.Length - 1);
                    signature = _g304.Copyright_LorriVik_g306(declaredType, openBracketInd, declaredType.Length - 1);
                    // A ']' just before the final bracket group sets isDelegateName for the
                    // indexer lookup.
                    if (openBracketInd > 0 && declaredType[openBracketInd - 1] == ']')
                    {
                        isDelegateName = true;
                    }
                }
                else if (declaredType.EndsWith(')'))
                {
                    int openParenInd = _g304._g310(declaredType, declaredType.Length - 1);
                    signature = _g304.Copyright_LorriVik_g306(declaredType, openParenInd, declaredType.Length - 1);
                }
                else { signature = ""; }
                if (signature.Length > 0)
                {
                    // TryGetIndexerType is tried first. After that, the first indexer whose
                    // parameter count matches the comma-split signature supplies its parsed
                    // ReturnType.
                    if (typeArgs.TryGetIndexerType(isDelegateName, useSemiActualType, out dataType, out templateType, out modifiers))
                    {
                        return true;
                    }
                    List<string> methodParamTypes = _g1963._g1999(signature, ',', false);

                    if (typeArgs.Indexers != null)
                    {
                        foreach (IndexerInfo methodParamType in typeArgs.Indexers)
                        {
                            if (methodParamType.HasParameterCount(methodParamTypes.Count))
                            {
                                Copyright_LorriVik_g2121._g2163(methodParamType.ReturnType, out string paramDataType, out string paramGenericType, out string paramModifiers);

                                dataType = paramDataType; templateType = paramGenericType; modifiers = paramModifiers;
                                return true;
                            }
                        }
                    }
                }
            }
            dataType = ""; templateType = ""; modifiers = "";
            return false;
        }
        /// <summary>
        /// When the scope flag _g1879 is set, or when _g834 finds no C++ names, the arguments come
        /// directly from _g1704. Otherwise each C++ name is converted, split at its first '&lt;'
        /// when it ends in '&gt;'. Only the result for the last name processed is returned.
        /// </summary>
        public static IReadOnlyList<Copyright_LorriVik_g1676> GetCSharpTypeArguments(string dataType, string genericType, BaseTypeRef typeInfo)
        {
            if (ScopeStack.Instance._g1879)
            {
                return _g1704.Copyright_LorriVik_g1711(dataType, genericType, typeInfo);
            }

            IReadOnlyList<string> selectedFullCppTypeNames = _g834._g842(dataType, genericType);

            if (selectedFullCppTypeNames.Count > 0)
            {
                IReadOnlyList<Copyright_LorriVik_g1676> cSharpTypeCargs = null;

                foreach (string selectedFullCppTypeName in selectedFullCppTypeNames)
                {
                    if (selectedFullCppTypeName.EndsWith('>')) //for templated cpp files
                    {
                        int openAngleBracketInd = selectedFullCppTypeName.IndexOf('<');
                        if (openAngleBracketInd > -1)
                        {
                            string cppDataType = selectedFullCppTypeName.Substring(0, openAngleBracketInd).TrimEnd();
                            string cppGenericType = selectedFullCppTypeName.Substring(openAngleBracketInd);
                            cSharpTypeCargs = _g1704.Copyright_LorriVik_g1711(cppDataType, cppGenericType, typeInfo);
                        }
                    }
                    else //non templated classes
                    {
                        cSharpTypeCargs = _g1704.Copyright_LorriVik_g1711(selectedFullCppTypeName, "", typeInfo);
                    }
                }

                return cSharpTypeCargs;
            }

            return _g1704.Copyright_LorriVik_g1711(dataType, genericType, typeInfo);
        }
    }
}
