/*
 * Holds a type as the converter sees it: its name, qualified name, generic part, array suffix and
 * flags. TypeReference and ParsedType are aliases for the same class. The class can also rewrite a
 * dotted member access in a line into C++ '::' form. The constructor stores its arguments in
 * properties with other names: typeName in Namespace, genericPart in DefaultNamespace and
 * arraySuffix in ConversionMethodLogicName. Name, GenericPart, Suffix and the short-named getters
 * read those same values back. Two instances are equal when their name and generic part agree,
 * whatever their suffix or flags.
 */
global using TypeReference = CSharpToCPlusLogic.NodeInfo;
global using ParsedType = CSharpToCPlusLogic.NodeInfo;

using System;
using System.Collections.Generic;
using System.Text;

namespace CSharpToCPlusLogic;

// The type of a member or an expression: its name, its qualified name, its generic part and its array suffix.
internal sealed class NodeInfo
{
    public string Namespace { get; }
    public string OriginalName { get; }
    public string DefaultNamespace { get; }
    public string ConversionMethodLogicName { get; }
    public bool IsStatic { get; }
    public bool IsConstString { get; }
    public bool IsNew { get; }
    public bool IsTypeName { get; }
    public ProcessedNodes ProcessedNodes { get; }
    public bool IsPackage { get; }
    public bool IsGeneric { get; }

    public NodeInfo(string typeName, string qualifiedName, string genericPart, string arraySuffix, bool isStatic, bool isConstString, bool isNew,
        bool isTypeName, ProcessedNodes typeParameters, bool isPackage, bool isGeneric)
    {
        Namespace = typeName;
        OriginalName = qualifiedName;
        DefaultNamespace = genericPart;
        ConversionMethodLogicName = arraySuffix;
        IsStatic = isStatic;
        IsConstString = isConstString;
        IsNew = isNew;
        IsTypeName = isTypeName;
        ProcessedNodes = typeParameters;
        IsPackage = isPackage;
        IsGeneric = isGeneric;
    }

    // A type as written: its name, generic part and array suffix.
    public NodeInfo(string typeName, string genericPart, string arraySuffix)
        : this(typeName, typeName, genericPart, arraySuffix, false, false, false, true, null, false, genericPart.Length > 0)
    {
    }

    public string Name => Namespace;
    public string GenericPart => DefaultNamespace;
    public string Suffix => ConversionMethodLogicName;
    public string _g353 => Namespace;
    public string Copyright_LorriVik_g691 => DefaultNamespace;
    public string _g374 => ConversionMethodLogicName;
    public string _g354 => DefaultNamespace;
    public int TypeArgCount => Generics.CountTypeParameters(DefaultNamespace);

    /// <summary>
    /// The suffix is left out, so NodeInfo("int", "", "[]") equals NodeInfo("int", "", ""): an
    /// array type and its element type compare equal here.
    /// </summary>
    public override bool Equals(object obj) => obj is NodeInfo other && other.Namespace == Namespace && other.DefaultNamespace == DefaultNamespace;

    /// <summary>
    /// Uses the same two fields as Equals, so equal instances hash alike.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Namespace, DefaultNamespace);

    // Converts the member access found at [startIdx, endIdx) to C++: a qualified type name is written with '::'.
    public static void ConvertDeclaration(NodeInfo nodeInfo, ref string line, ref int endIdx, ref int startIdx, List<string> remainingLines,
        int numberOfLines, ref int i, StringBuilder convertedCode, AnalysisData analysis)
    {
        // An empty, reversed or out-of-range span leaves the line and both indexes untouched.
        if (startIdx < 0 || endIdx > line.Length || endIdx <= startIdx)
            return;

        string found = line.Substring(startIdx, endIdx - startIdx);
        int lastDot = found.LastIndexOf('.');
        // A name without a dot has no qualifier to rewrite.
        if (lastDot == -1)
            return;

        // Only the dots of the span change: "System.IO.File" splits at its last dot into
        // "System.IO" and "File", giving "System::IO::File".
        string converted = found.Substring(0, lastDot).Replace(".", "::") + "::" + found.Substring(lastDot + 1);
        line = line.Substring(0, startIdx) + converted + line.Substring(endIdx);
        // startIdx still marks the start, and endIdx moves by the growth in length so it points
        // just past the rewritten text: the 14-character span above becomes 18 characters, so
        // endIdx grows by 4.
        endIdx += converted.Length - found.Length;
    }
}
