/*
 * Collects the distinct multidimensional vector shapes met during conversion and writes a C++
 * helper class, RectangularVectors, with one static factory per shape. Each factory allocates a
 * nested std::vector of the requested sizes. AddRectangularVector registers a shape and flags the
 * helper import, which makes HeaderFileGenerator.GetFileIncludes emit IncludeFilename. Contents
 * renders every registered shape, sorted by key, through
 * RectangularVectorInfo.GetMethodDefinition. Clear empties the registry between runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CSharpToCPlus
{
    internal static class RectangularVectorsFileGenerator
    {
        /// <summary>
        /// Keyed by type name, then "Generic" when a template parameter is present, then the
        /// dimension count.
        /// </summary>
        private static readonly Dictionary<string, RectangularVectorInfo> rectangularVectorInfo = new Dictionary<string, RectangularVectorInfo>();

        public static void Clear()
        {
            rectangularVectorInfo.Clear();
        }

        public static void AddRectangularVector(string typeName, string templateParameterType, List<string> dimensionSizes)
        {
            HelperMethodsGeneratorFactory.SetDllImport(ImportHelperMethodFor.RectangularVectors);
            // For "int" with no template and three sizes the key is "int3". The template type
            // itself is not part of the key, so TryAdd keeps the first entry registered under a
            // key.
            string fullName = typeName + (templateParameterType.Length > 0 ? "Generic" : "") + dimensionSizes.Count.ToString();
            rectangularVectorInfo.TryAdd(fullName, new RectangularVectorInfo(typeName, templateParameterType, dimensionSizes.Count));
        }

        public static string Name
        {
            get { return "RectangularVectors"; }
        }

        public static string IncludeFilename
        {
            get { return "fabrikam_rectangular_vectors.h"; }
        }

        /// <summary>
        /// Builds the factory name by turning "::" into dots, applying HandleTypeName, then
        /// capitalising and joining the space-separated and dot-separated words. For example,
        /// "unsigned int" gives "rectangularUnsignedIntVector" if HandleTypeName leaves it
        /// unchanged.
        /// </summary>
        public static string RectangularVectorFunctionName(string typeName)
        {
            typeName = typeName.Replace("::", ".");
            Converter.HandleTypeName(ref typeName);
            if (typeName.IndexOf(' ') > -1)
            {
                List<string> typeNameWords = HelperMethods.DivideStringIgnoringCertain(typeName, ' ', false);
                typeName = "";
                for (int i = 0; i < typeNameWords.Count; i++)
                {
                    typeName += HelperMethods.Capitalize(typeNameWords[i].Trim());
                }
            }

            if (typeName.IndexOf('.') > -1)
            {
                List<string> typeNameWords = HelperMethods.DivideStringIgnoringCertain(typeName, '.', false);
                typeName = "";
                for (int i = 0; i < typeNameWords.Count; i++)
                {
                    typeName += HelperMethods.Capitalize(typeNameWords[i].Trim());
                }
            }
            else
            {
                typeName = HelperMethods.Capitalize(typeName);
            }

            return "rectangular" + typeName + "Vector";
        }
        
        private static string Description
        {
            get
            {
                return LanguageSyntax.LeftCommentSymbol + " ----------------------------------------------------------------------------------------\r\n" + LanguageSyntax.LeftCommentSymbol + " Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Fabrikam Ltd.\r\n" + LanguageSyntax.LeftCommentSymbol + " This class can be used by anyone provided that the copyright notice remains intact.\r\n" + LanguageSyntax.LeftCommentSymbol + "\r\n" + LanguageSyntax.LeftCommentSymbol + " This class includes methods to convert multidimensional arrays to C++ vectors.\r\n" + LanguageSyntax.LeftCommentSymbol + " ----------------------------------------------------------------------------------------";
            }
        }

        public static string Contents
        {
            get
            {
                // With nothing registered the whole file text is empty.
                if (rectangularVectorInfo.Count > 0)
                {
                    string contents = "";
                    contents += Description;
                    contents += "\r\n#include <vector>";
                    contents += "\r\n";
                    contents += "\r\nclass ";
                    contents += Name + "\r\n{";
                    contents += "\r\npublic:";

                    bool haveContents = false;
                    // Sorted keys give the methods a stable order from run to run, with a blank
                    // line between methods.
                    foreach (string key in rectangularVectorInfo.Keys.Order())
                    {
                        if (haveContents)
                        {
                            contents += "\r\n";
                        }
                        else
                        {
                            haveContents = true;
                        }

                        contents += "\r\n" + rectangularVectorInfo[key].GetMethodDefinition();
                    }

                    contents += "\r\n};";

                    return contents;
                }

                return "";
            }
        }

        /// <summary>
        /// One registered shape: element type name, whether it is generic, and how many dimensions.
        /// </summary>
        private sealed class RectangularVectorInfo
        {
            private readonly string typeName;
            private readonly string templateParameterType;
            private readonly int dimensionCount;
            private readonly bool restrictedClass;

            public RectangularVectorInfo(string _typeName, string _templateParameterType, int _dimensionCount)
            {
                this.typeName = _typeName;
                this.templateParameterType = _templateParameterType;
                this.dimensionCount = _dimensionCount;
                // Computed from the name as given, before HandleTypeName rewrites it; non-generic
                // native types are stored by value in the vectors.
                restrictedClass = templateParameterType.Length == 0 && NativeTypeNames.Exists(this.typeName);
                Converter.HandleTypeName(ref this.typeName);
            }

            /// <summary>
            /// Emits the factory's C++ text. For native "int" with two dimensions the signature is
            /// static std::vector&lt;std::vector&lt;int&gt;&gt; rectangularIntVector(int size1, int
            /// size2). The body declares newVector(size1), loops vector1 over size1 assigning
            /// newVector[vector1] = std::vector&lt;int&gt;(size2), and returns newVector.
            /// </summary>
            public string GetMethodDefinition()
            {
                string genericPortion = this.templateParameterType.Length > 0 ? "<T>" : "";
                int dimensions = dimensionCount;
                string elementType;
                // The element type is held by value for native types, in std::shared_ptr when
                // UseStdSharedPtr is on, and as a raw pointer otherwise, each with <T> appended
                // when generic.
                if (restrictedClass)
                {
                    elementType = typeName + genericPortion;
                }
                else if (Options.Current.UseStdSharedPtr)
                {
                    elementType = "std::shared_ptr<" + typeName + genericPortion + ">";
                }
                else
                {
                    elementType = typeName + genericPortion + '*';
                }

                // One "std::vector<" per dimension wraps the element type, closed by the same
                // number of '>' characters.
                string returnType = HelperMethods.GetStringOfCharacters(dimensions, "std::vector<") + elementType + HelperMethods.GetStringOfCharacters(dimensions, ">");

                string results = "";

                if (genericPortion.Length > 0)
                {
                    results = OutputFormatter.IndentString + "template<typename T>\r\n";
                }

                results = results + OutputFormatter.IndentString + "static " + returnType;

                results = results + " " + RectangularVectorFunctionName(typeName) + "(";
                for (int i = 1; i <= dimensions; i++)
                {
                    if (i > 1)
                    {
                        results += ", ";
                    }

                    results = results + "int size" + i.ToString();
                }

                results += ")";

                results = results + "\r\n" + OutputFormatter.IndentString + "{";

                string newVector = "newVector";
                string innerTabs = "";
                // Each pass i writes the allocation for level i, indexing newVector by the loop
                // variables of all outer levels. Every level but the last also opens a for loop
                // over that level's size, so the next pass runs inside it.
                for (int i = 1; i <= dimensions; i++)
                {
                    //increase indent
                    if (ConversionOptions.CodeIsJava)
                    {
                        // For Java, levels past the second take two indents because each sits
                        // inside an extra if block.
                        if (i == 1 || i == 2)
                        {
                            innerTabs += OutputFormatter.IndentString;
                        }
                        else
                        {
                            innerTabs += HelperMethods.GetStringOfCharacters(2, OutputFormatter.IndentString);
                        }
                    }
                    else
                    {
                        innerTabs += OutputFormatter.IndentString;
                    }

                    string vectorVarName = "vector" + i.ToString();
                    string sizeName = "size" + i.ToString();

                    if (i == 1)
                    {
                        results = results + "\r\n" + OutputFormatter.IndentString + OutputFormatter.IndentString + returnType + " " + newVector;
                    }
                    else
                    {
                        string indices = "";
                        for (int k = 1; k < i; k++)
                        {
                            indices = indices + "[vector" + k.ToString() + "]";
                        }

                        results = results + "\r\n" + innerTabs + OutputFormatter.IndentString + newVector + indices;
                    }

                    if (i == 1)
                    {
                        results = results + "(" + sizeName + ");";
                    }
                    else
                    {
                        // Inner levels are one vector type shallower per level: with three
                        // dimensions of int, level 2 gets std::vector<std::vector<int>>(size2) and
                        // level 3 gets std::vector<int>(size3).
                        results = results + " = " + HelperMethods.GetStringOfCharacters(dimensions + 1 - i, "std::vector<") + elementType + HelperMethods.GetStringOfCharacters(dimensions + 1 - i, ">") + "(" + sizeName + ");";
                    }

                    if (i < dimensions)
                    {
                        string nextSizeName = "size" + (i + 1).ToString();
                        // For Java, the loop that fills a third or deeper level is wrapped in if
                        // (sizeN > -1), so that level is left unallocated when its size is -1 or
                        // lower.
                        if (ConversionOptions.CodeIsJava && i + 1 > 2)
                        {
                            results = results + "\r\n" + innerTabs + OutputFormatter.IndentString + "if (" + nextSizeName + " > -1)";
                            results = results + "\r\n" + innerTabs + OutputFormatter.IndentString + "{";
                        }

                        string indent;
                        if (ConversionOptions.CodeIsJava && i + 1 > 2)
                        {
                            indent = innerTabs + OutputFormatter.IndentString + OutputFormatter.IndentString;
                        }
                        else
                        {
                            indent = innerTabs + OutputFormatter.IndentString;
                        }

                        results = results + "\r\n" + indent + "for (int " + vectorVarName + " = 0; " + vectorVarName + " < " + sizeName + "; " + vectorVarName + "++)";
                        results = results + "\r\n" + indent + "{";
                    }
                }

                // Closes the loops from innermost outward, removing indentation in the same steps
                // it was added; for Java it also closes the if blocks opened for levels beyond the
                // second.
                for (int i = dimensions; i > 1; i--)
                {
                    if (ConversionOptions.CodeIsJava)
                    {
                        if (i == 2)
                        {
                            if (innerTabs.Length >= OutputFormatter.IndentString.Length)
                            {
                                innerTabs = innerTabs[OutputFormatter.IndentString.Length..];
                            }
                        }
                        else
                        {
                            if (innerTabs.Length >= OutputFormatter.IndentString.Length * 2)
                            {
                                innerTabs = innerTabs[(OutputFormatter.IndentString.Length * 2)..];
                            }
                        }
                    }
                    else
                    {
                        if (innerTabs.Length >= OutputFormatter.IndentString.Length)
                        {
                            innerTabs = innerTabs[OutputFormatter.IndentString.Length..];
                        }
                    }

                    string indent;
                    if (ConversionOptions.CodeIsJava && i > 2)
                    {
                        indent = innerTabs + OutputFormatter.IndentString + OutputFormatter.IndentString;
                    }
                    else
                    {
                        indent = innerTabs + OutputFormatter.IndentString;
                    }

                    results = results + "\r\n" + indent + "}";

                    if (ConversionOptions.CodeIsJava && i > 2)
                    {
                        results = results + "\r\n" + innerTabs + OutputFormatter.IndentString + "}";
                    }
                }

                results += "\r\n";
                // The return sits at two indents inside the method body, after a blank line.
                results = results + "\r\n" + OutputFormatter.IndentString + OutputFormatter.IndentString + "return " + newVector + ";";
                results = results + "\r\n" + OutputFormatter.IndentString + "}";

                return results;
            }
        }
    }
}
