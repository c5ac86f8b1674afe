using System;
using System.Collections.Generic;

namespace CSharpToCPlus
{
    // the user's "stack types" (types converted as if they were value types); filled from the options file
    public static class AllTypesKnown
    {
        /// <summary>
        /// The list only grows here. A type added twice appears twice, and nothing in this class
        /// clears it.
        /// </summary>
        public static List<TypeContextInfo> StackTypeInfo { get; } = new List<TypeContextInfo>();

        public static void AddStackType(string typeName, bool byValParametersAreConst, bool parametersAreAlwaysReference, bool localVariablesAreReferenceWherePossible)
        {
            StackTypeInfo.Add(new TypeContextInfo(typeName, byValParametersAreConst, parametersAreAlwaysReference, localVariablesAreReferenceWherePossible));
        }
    }
}
