global using SupportFeature = HelperClassKind;
global using ImportHelperMethodFor = HelperClassKind;
global using SupportFeatures = HelperMethodsGeneratorFactory;
global using CommentMethods = CSharpProduct.CommentMethods;

using System.Text.RegularExpressions;

// The C++ helper classes that a conversion may need (HelperClassLookup keeps which are needed).
public enum HelperClassKind
{
    BankersRounding,
    DisposableInterface,
    EventSimulation,
    ExceptionHelper,
    FileSystem,
    FloatingPointToIntegerHelper,
    MainFunction,
    SerializationAndDeserialization,
    StringBuilderHelper,
    StringHelper,
    VectorHelper,
    RectangularVectors
}

// The include generator and the declaration converters ask for helper classes under these names.
internal static class HelperMethodsGeneratorFactory
{
    /// <summary>
    /// SetDllImport and Require do the same thing. Both only mark the helper class for insertion;
    /// neither writes any text here.
    /// </summary>
    public static void SetDllImport(HelperClassKind helperClass) => HelperClassLookup.EnableInsertion(helperClass);

    public static void Require(HelperClassKind helperClass) => HelperClassLookup.EnableInsertion(helperClass);

    // RectangularVectors is generated apart from the table (RectangularVectorsFileGenerator): it is needed once it has contents
    public static bool HasDllImport(HelperClassKind helperClass) => helperClass == HelperClassKind.RectangularVectors ? RectangularVectorsFileGenerator.Contents.Length > 0 : HelperClassLookup.TryAddHelperClassUsing(helperClass);
}

internal static class HelperClassTextMethods
{
    public static string MainFunctionText
    {
        get
        {
            // argv[0], the program name, is skipped, so args holds only the arguments, as a C#
            // Main receives them. Each narrow char is widened on its own, so bytes are copied as
            // values, not decoded: a multibyte UTF-8 argument becomes several wide characters.
            return "#include <string>\r\n#include <vector>\r\n\r\n" +
                "int main(int argc, char **argv)\r\n" +
                "{\r\n" +
                "    std::vector<std::wstring> args;\r\n" +
                "    for (int i = 1; i < argc; i++)\r\n" +
                "    {\r\n" +
                "        std::string arg = argv[i];\r\n" +
                "        args.push_back(std::wstring(arg.begin(), arg.end()));\r\n" +
                "    }\r\n" +
                "\r\n" +
                "    Program::Main(args);\r\n" +
                "}";
        }
    }

    // the smart pointer version of a helper class made to work with raw pointers
    public static string ToRawPointerVersion(string text)
    {
        // This runs before the pointer rewrite and removes the whole base clause, colon and
        // leading spaces included: "class Node : public std::enable_shared_from_this<Node>"
        // becomes "class Node".
        text = Regex.Replace(text, @"\s*:\s*public std::enable_shared_from_this<(\w+)>", "");
        // Only a single-word type argument matches. "std::shared_ptr<Node>" becomes "Node*", while
        // "std::shared_ptr<std::string>" or a nested template argument is left as it is.
        text = Regex.Replace(text, @"std::shared_ptr<(\w+)>", "$1*");
        // Once the base class is removed there is no shared_from_this() member, so each call to it
        // must become this.
        return text.Replace("shared_from_this()", "this");
    }

    // a helper class written as a module interface unit: includes in the global module fragment, top-level declarations exported
    public static string AdjustForModuleFile(string text, string baseFileName)
    {
        string includes = "";
        string body = "";
        bool afterTemplate = false;
        // Any line ending is accepted, but every output line ends with \r\n.
        foreach (string line in Regex.Split(text, "\r\n|\r|\n"))
        {
            if (line.StartsWith("#include"))
                includes += line + "\r\n";
            else if (line.StartsWith("#pragma once"))
                continue;
            else if (!afterTemplate && Regex.IsMatch(line, @"^(class|struct|template|enum|namespace|using)\b"))
                body += "export " + line + "\r\n";
            else
                body += line + "\r\n";
            // the declaration that a template line heads is exported with it
            afterTemplate = line.StartsWith("template");
        }

        // With baseFileName "vectors" this gives "module;", a blank line, the includes, a blank
        // line, "export module vectors;", then the body.
        return "module;\r\n\r\n" + includes + "\r\nexport module " + baseFileName + ";\r\n" + body;
    }
}

internal static class SerializationAndDeserialization
{
    public static string SerializationAndDeserializationClassName
    {
        get
        {
            // The class name written into SerializationAndDeserializationClassText is taken from
            // this property.
            return "SerializationHelper";
        }
    }

    public static string SerializationAndDeserializationClassFileName
    {
        get
        {
            return "tangible_serialization.h";
        }
    }

    public static string SerializationAndDeserializationClassText
    {
        get
        {
            // T needs operator<< for serialize, and operator>> plus a default constructor for
            // deserialize. A failed read is not reported, as the stream's state is discarded.
            // Because >> into a std::string stops at whitespace, a string serialized as "a b"
            // deserializes as "a".
            return "// ----------------------------------------------------------------------------------------\r\n" +
                "// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC.\r\n" +
                "// This class can be used by anyone provided that the copyright notice remains intact.\r\n" +
                "//\r\n" +
                "// This class is used to replace .NET serialization and deserialization in C++:\r\n" +
                "// a type is written with its operator<< and read with its operator>>.\r\n" +
                "// ----------------------------------------------------------------------------------------\r\n" +
                "#include <string>\r\n" +
                "#include <sstream>\r\n" +
                "\r\n" +
                "class " + SerializationAndDeserializationClassName + " final\r\n" +
                "{\r\n" +
                "public:\r\n" +
                "\ttemplate<typename T>\r\n" +
                "\tstatic std::string serialize(const T &object)\r\n" +
                "\t{\r\n" +
                "\t\tstd::ostringstream stream;\r\n" +
                "\t\tstream << object;\r\n" +
                "\t\treturn stream.str();\r\n" +
                "\t}\r\n" +
                "\r\n" +
                "\ttemplate<typename T>\r\n" +
                "\tstatic T deserialize(const std::string &text)\r\n" +
                "\t{\r\n" +
                "\t\tstd::istringstream stream(text);\r\n" +
                "\t\tT object;\r\n" +
                "\t\tstream >> object;\r\n" +
                "\t\treturn object;\r\n" +
                "\t}\r\n" +
                "};";
        }
    }
}

internal static class ExceptionHelper
{
    public static string ExceptionHelperClassText
    {
        get
        {
            // The exception_ptr overload returns "" for a null pointer and for an exception not
            // derived from std::exception. Only a std::exception gives its what() text.
            return "// ----------------------------------------------------------------------------------------\r\n" +
                "// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC.\r\n" +
                "// This class can be used by anyone provided that the copyright notice remains intact.\r\n" +
                "//\r\n" +
                "// This class is used to replace some of the .NET exception members in C++.\r\n" +
                "// ----------------------------------------------------------------------------------------\r\n" +
                "#include <exception>\r\n" +
                "#include <string>\r\n" +
                "\r\n" +
                "class ExceptionHelper final\r\n" +
                "{\r\n" +
                "public:\r\n" +
                "\tstatic std::string getMessage(const std::exception &e)\r\n" +
                "\t{\r\n" +
                "\t\treturn e.what();\r\n" +
                "\t}\r\n" +
                "\r\n" +
                "\tstatic std::string getMessage(std::exception_ptr exception)\r\n" +
                "\t{\r\n" +
                "\t\ttry\r\n" +
                "\t\t{\r\n" +
                "\t\t\tif (exception)\r\n" +
                "\t\t\t\tstd::rethrow_exception(exception);\r\n" +
                "\t\t}\r\n" +
                "\t\tcatch (const std::exception &e)\r\n" +
                "\t\t{\r\n" +
                "\t\t\treturn e.what();\r\n" +
                "\t\t}\r\n" +
                "\t\tcatch (...)\r\n" +
                "\t\t{\r\n" +
                "\t\t}\r\n" +
                "\t\treturn \"\";\r\n" +
                "\t}\r\n" +
                "};";
        }
    }
}

namespace CSharpProduct
{
    internal static class CommentMethods
    {
        // starts the comment line put before each helper class appended to a snippet
        public static string GeneratedHelperClassComment
        {
            get
            {
                // This ends with "//" and no line break, so the text put after it finishes the
                // same comment line.
                return "//----------------------------------------------------------------------------------------\r\n//";
            }
        }

        // the per-file marker of a helper class in use (a value that is never a file path)
        public static string OriginalCSharpPathNotExistsValue
        {
            get
            {
                return "<no original path>";
            }
        }
    }
}
