using System;
using System.Collections.Generic;

namespace CSharpToCPlusLogic
{
    internal static class MethodHeaderInfo
    {
        public static bool TryResolveGenericArgumentType(_g2767 typeArgs, string name, out string dataTypeResult, out string templateTypeResult, out string modifiersResult, bool useSemiActualType = false)
        {
            if (typeArgs._g2802._g744 || typeArgs._g2802._g745)
            {
                string genericNames = "";
                string namespaceName = "";
                if (typeArgs._g2802._g745 && name.IndexOf('.') > -1) //prioritize namespace for method
                {
                    namespaceName = Copyright_LorriVik_g2121._g2207(name);
                }
                else if (typeArgs._g2802._g744)
                {
                    genericNames = _g1512._g1517(name);
                }
                string dataType; string templateType; string modifiers;
                if (useSemiActualType)
                {
                    dataType = typeArgs._g2804;
                    templateType = typeArgs._g2805;
                    modifiers = typeArgs._g374;
                }
                else
                {
                    dataType = typeArgs._g353;
                    templateType = typeArgs.Copyright_LorriVik_g691;
                    modifiers = typeArgs._g374;
                }
                if (_g1512.Copyright_LorriVik_g1516(genericNames, typeArgs._g2802, namespaceName, ref dataType, ref templateType, ref modifiers, useSemiActualType))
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
        public static bool TryResolveArrayElementType(_g2767 typeArgs, string declaredType, bool allowDelegate, out string dataType, out string templateType, out string modifiers, bool useSemiActualType = false)
        {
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

            if (typeArgs._g374.Length > 0)
            {
                int arrayCreationDimsCount = 1 + _g1963._g2015(typeArgs._g374, "][");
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
                    if (!isEmptyDims && TryResolveArrayElementType(typeArgs._g2803, semiActualDataType, true, out dataType, out templateType, out modifiers, useSemiActualType))
                    {
                        return true;
                    }
                }

                if (useSemiActualType)
                {
                    dataType = typeArgs._g2804;
                    templateType = typeArgs._g2805;
                    modifiers = "";
                }
                else
                {
                    dataType = typeArgs._g353;
                    templateType = typeArgs.Copyright_LorriVik_g691;
                    modifiers = "";
                }

                return true;
            }
            else if (typeArgs.Copyright_LorriVik_g691.Length > 0)
            {
                string regularType = _g1512._g1527(typeArgs.Copyright_LorriVik_g691);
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
                        dataType = regularType; templateType = ""; modifiers = "";
                        return true;
                    }
                }
            }
            else if (allowDelegate && typeArgs.Copyright_LorriVik_g2806)
            {
                string signature;
                bool isDelegateName = false;
                if (declaredType.EndsWith(']'))
                {
                    int openBracketInd = _g304._g310(declaredType, declaredType.Length - 1);
                    signature = _g304.Copyright_LorriVik_g306(declaredType, openBracketInd, declaredType.Length - 1);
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
                    if (typeArgs._g2815(isDelegateName, useSemiActualType, out dataType, out templateType, out modifiers))
                    {
                        return true;
                    }
                    List<string> methodParamTypes = _g1963._g1999(signature, ',', false);

                    if (typeArgs._g702 != null)
                    {
                        foreach (_g670 methodParamType in typeArgs._g702)
                        {
                            if (methodParamType._g677(methodParamTypes.Count))
                            {
                                Copyright_LorriVik_g2121._g2163(methodParamType._g673, out string paramDataType, out string paramGenericType, out string paramModifiers);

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
        public static IReadOnlyList<Copyright_LorriVik_g1676> GetCSharpTypeArguments(string dataType, string genericType, _g375 typeInfo)
        {
            if (_g2843._g2570._g1879)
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
