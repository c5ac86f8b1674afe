/*
 * Holds one configured type name with three flags and tells whether a given type name matches it,
 * handing back the flags through out parameters. A name matches on exact equality or, only when
 * the configured name contains a dot, when Core.StringEndsWith accepts the given name against it.
 * A dotless entry such as "Point" therefore matches only "Point". Every overload sets its out
 * values to false when there is no match.
 */
using System;

namespace CSharpToCPlus
{
    public sealed class TypeContextInfo
    {
        public string _type { get; }
        public bool _byValParametersAreConst { get; }
        public bool _parametersAreAlwaysReference { get; }
        public bool _localVariablesAreReferenceWherePossible { get; }

        public TypeContextInfo(string typeName, bool byValParametersAreConst, bool parametersAreAlwaysReference, bool localVariablesAreReferenceWherePossible)
        {
            this._type = typeName;
            this._byValParametersAreConst = byValParametersAreConst;
            this._parametersAreAlwaysReference = parametersAreAlwaysReference;
            this._localVariablesAreReferenceWherePossible = localVariablesAreReferenceWherePossible;
        }

        public bool Matches(string typename)
        {
            // The dot requirement keeps bare names out of the suffix test, so only qualified
            // entries get the looser comparison.
            if (this._type == typename || (this._type.IndexOf('.') > -1 && Core.StringEndsWith(typename, this._type)))
            {
                return true;
            }

            return false;
        }

        public bool Matches(string typename, out bool byValParametersAreConst, out bool parametersAreAlwaysReference)
        {
            if (Matches(typename))
            {
                byValParametersAreConst = this._byValParametersAreConst;
                parametersAreAlwaysReference = this._parametersAreAlwaysReference;
                return true;
            }

            byValParametersAreConst = false;
            parametersAreAlwaysReference = false;
            return false;
        }

        public bool Matches(string typename, out bool localVariablesAreReferenceWherePossible)
        {
            if (Matches(typename))
            {
                localVariablesAreReferenceWherePossible = this._localVariablesAreReferenceWherePossible;
                return true;
            }

            localVariablesAreReferenceWherePossible = false;
            return false;
        }
    }
}
