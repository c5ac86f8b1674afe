/*
 * Answers per-type questions for the converter by scanning the configured entries in
 * AllTypesKnown.StackTypeInfo in list order. It uses the first entry whose Matches accepts the
 * type name, so later entries that would also match are never consulted. It also supplies the
 * option description and a label, both chosen by whether the source language is C# or Java.
 */
using System;

namespace CSharpToCPlus
{
    public static class TypeContexts
    {
        public static string StackTypesDescription
        {
            get
            {
                // Any source language other than C# gets the Java wording.
                if (ConversionOptions.CodeIsCSharp)
                {
                    return @"C# to C++ Converter handles conversion of type references and method parameters based on whether the type is a C# struct, enum, class, or interface. For method parameters, the usage of the ref and out modifiers also influences the conversion. However, if you want to force certain types to be allocated on the stack, you can specify that here. This forces the converter to treat the specified type as if it were originally a value type. 'Variables are reference variables, if possible' forces the converter to declare variables of the type as references if they're assigned to another instance. 'Parameters are reference parameters' forces the converter to always convert to reference parameters for specified type. 'Non-ref parameters are const' forces the converter to always add the const modifier to parameters of the specified type unless the parameter was originally a C# ref parameter.";
                }

                return @"Java to C++ Converter handles conversion of type references and method parameters based on whether the type is a Java class, enum, or interface. However, if you want to force certain types to be allocated on the stack, you can specify that here. This forces the converter to treat the specified type as if it were originally a value type. 'Variables are reference variables, if possible' forces the converter to declare variables of the type as references if they're assigned to another instance. 'Parameters are reference parameters' forces the converter to always convert to reference parameters for specified type. 'Parameters are const' forces the converter to always add the const modifier to parameters of the specified type.";
            }
        }

        /// <summary>
        /// Returns true with the first matching entry's const and reference flags; when no entry
        /// matches, both flags come back false.
        /// </summary>
        public static bool GetParameterAttributes(string typename, out bool byValParametersAreConst, out bool parametersAreAlwaysReference)
        {
            foreach (TypeContextInfo stackTypeInfo in AllTypesKnown.StackTypeInfo)
            {
                if (stackTypeInfo.Matches(typename, out byValParametersAreConst, out parametersAreAlwaysReference))
                {
                    return true;
                }
            }

            // When the list is empty the loop never runs, so the out parameters must be assigned
            // here before returning.
            byValParametersAreConst = false;
            parametersAreAlwaysReference = false;
            return false;
        }

        /// <summary>
        /// Chooses the label for the const option. The C# text differs only in capitalising
        /// 'Parameters' when plural is true, Java ignores plural, and any other language gets an
        /// empty string.
        /// </summary>
        public static string NonRefParametersAreConst(bool plural)
        {
            if (ConversionOptions.CodeIsCSharp)
            {
                if (plural)
                {
                    return "Non-ref Parameters are 'const'";
                }
                else
                {
                    return "Non-ref parameters are 'const'";
                }
            }
            else if (ConversionOptions.CodeIsJava)
            {
                return "Parameters are 'const'";
            }

            return "";
        }

        /// <summary>
        /// True when any configured entry matches the name, whatever its flags.
        /// </summary>
        public static bool IsForStackType(string typename)
        {
            foreach (TypeContextInfo stackTypeInfo in AllTypesKnown.StackTypeInfo)
            {
                if (stackTypeInfo.Matches(typename))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first matching entry's flag as it is, so a match whose flag is false ends
        /// the search with false instead of trying later entries.
        /// </summary>
        public static bool LocalVariablesAreReferenceWherePossible(string typename)
        {
            foreach (TypeContextInfo stackTypeInfo in AllTypesKnown.StackTypeInfo)
            {
                if (stackTypeInfo.Matches(typename, out bool localVariablesAreReferenceWherePossible))
                {
                    return localVariablesAreReferenceWherePossible;
                }
            }

            return false;
        }
    }
}
