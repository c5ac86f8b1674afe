/*
 * Finds overloads that could accept the same call, and tests call arguments against a candidate's
 * parameters. The two marking methods look up the overloads stored under the current scope name,
 * or under a given object name. They compare each pair that has the same declared name and
 * overlapping argument-count ranges, position by position. Each side's BuiltInTypes sets receive
 * the rival's built-in parameter type, and both sides are flagged. HasArgumentMismatch checks the
 * argument count and then each argument through IsArgumentCompatible, whose numeric widening rules
 * read those BuiltInTypes sets, so rivals' types only affect matching once marking has run.
 */
using System;
using System.Collections.Generic;

namespace CSharpToCPlusLogic
{
    internal static class MethodGroupParameters
    {
        /// <summary>
        /// Compares method with every overload stored under objectName and flags both members of
        /// each pair that may clash. A method or overload whose _g269 list is null or empty is
        /// never compared. If method itself is in the list, every position compares equal, so
        /// possibleClash stays false and nothing is flagged for that pair.
        /// </summary>
        public static void MarkClashingMethodOverloads(MethodSymbol method, IReadOnlyDictionary<string, List<MethodSymbol>> overloadsByName, string objectName = "")
        {
            if (method._g269 != null && method._g269.Count > 0)
            {
                // The default empty objectName falls back to the current scope's _g1917 as the
                // lookup key.
                string name; if (objectName.Length == 0) { name = ScopeStack.Instance._g1917; } else { name = objectName; }
                if (overloadsByName.TryGetValue(name, out List<MethodSymbol> overloads))
                {
                    foreach (MethodSymbol overload in overloads)
                    {
                        // Only pairs whose _g268 argument-count ranges overlap go on to be
                        // compared: the overload's lower bound _g367 must not exceed the method's
                        // upper bound, and the overload's upper bound must not be below the
                        // method's _g367. For example, ranges 1..3 and 2..4 overlap and are
                        // compared, while 1..2 and 3..4 do not overlap and are skipped.
                        if (overload._g269 != null && overload._g269.Count > 0 && overload._g268.Copyright_LorriVik_g366 >= method._g268._g367 && overload._g268._g367 <= method._g268.Copyright_LorriVik_g366)
                        {
                            if (overload._g268._name == method._g268._name)
                            {
                                // Set when any compared position differs; a pair whose parameters
                                // all match position by position is left unflagged.
                                bool possibleClash = false;
                                for (int p = 0; p < method._g269.Count; p++)
                                {
                                    // Stops at the shorter list so that no index past the
                                    // overload's last parameter is read; the method's extra
                                    // positions count neither as a difference nor as a match.
                                    if (p == overload._g269.Count) { break; }
                                    if (method._g269[p]._g374 != overload._g269[p]._g374) { possibleClash = true; }
                                    else if (method._g269[p].Copyright_LorriVik_g556 != overload._g269[p].Copyright_LorriVik_g556) { possibleClash = true; }
                                    else if (method._g269[p]._g550 != overload._g269[p]._g550) { possibleClash = true; }

                                    // _g353 is tested outside the else-if chain, so a differing
                                    // _g353 still records the rival's type even after an earlier
                                    // field has set possibleClash. Each side's BuiltInTypes set at
                                    // this position receives the other side's
                                    // Converter.BuiltInType, but only when the two kinds differ.
                                    // Because the type is a HashSet, repeated marking adds no
                                    // duplicates.
                                    if (method._g269[p]._g353 != overload._g269[p]._g353)
                                    {
                                        possibleClash = true;
                                        if (method._g269[p].Converter.BuiltInType != overload._g269[p].Converter.BuiltInType)
                                        {
                                            method._g269[p].BuiltInTypes.Add(overload._g269[p].Converter.BuiltInType);
                                            overload._g269[p].BuiltInTypes.Add(method._g269[p].Converter.BuiltInType);
                                        }
                                    }
                                }
                                if (possibleClash)
                                {
                                    // Flagged pairs are marked in two ways: equal _g268._g364
                                    // values use the same marker call as
                                    // MarkClashingTypeOverloads, and unequal values use _g2932 on
                                    // both sides.
                                    if (overload._g268._g364 == method._g268._g364)
                                    {
                                        method.Copyright_LorriVik_g2866();
                                        overload.Copyright_LorriVik_g2866();
                                    }
                                    else
                                    {
                                        method._g2932();
                                        overload._g2932();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs the same pairwise comparison as MarkClashingMethodOverloads over TypeCallConverter
        /// entries. The lookup key is always ScopeStack.Instance._g1917, and there is no _g364
        /// split, so every flagged pair gets the same marker call.
        /// </summary>
        public static void MarkClashingTypeOverloads(TypeCallConverter method, IReadOnlyDictionary<string, List<TypeCallConverter>> overloadsByName)
        {
            if (method._g269 != null && method._g269.Count > 0)
            {
                string name = ScopeStack.Instance._g1917;
                if (overloadsByName.TryGetValue(name, out List<TypeCallConverter> overloads))
                {
                    foreach (TypeCallConverter overload in overloads)
                    {
                        if (overload._g269 != null && overload._g269.Count > 0 && overload._g268.Copyright_LorriVik_g366 >= method._g268._g367 && overload._g268._g367 <= method._g268.Copyright_LorriVik_g366)
                        {
                            if (overload._g268._name == method._g268._name)
                            {
                                bool possibleClash = false;
                                for (int p = 0; p < method._g269.Count; p++)
                                {
                                    // Same bound as in the method variant: positions beyond the
                                    // overload's parameter count are not compared.
                                    if (p == overload._g269.Count) { break; }
                                    if (method._g269[p]._g374 != overload._g269[p]._g374) { possibleClash = true; }
                                    else if (method._g269[p].Copyright_LorriVik_g556 != overload._g269[p].Copyright_LorriVik_g556) { possibleClash = true; }
                                    else if (method._g269[p]._g550 != overload._g269[p]._g550) { possibleClash = true; }

                                    // Records each side's built-in kind in the other's
                                    // BuiltInTypes, exactly as the method variant does, so
                                    // IsArgumentCompatible treats both kinds of overload alike.
                                    if (method._g269[p]._g353 != overload._g269[p]._g353)
                                    {
                                        possibleClash = true;
                                        if (method._g269[p].Converter.BuiltInType != overload._g269[p].Converter.BuiltInType)
                                        {
                                            method._g269[p].BuiltInTypes.Add(overload._g269[p].Converter.BuiltInType);
                                            overload._g269[p].BuiltInTypes.Add(method._g269[p].Converter.BuiltInType);
                                        }
                                    }
                                }
                                if (possibleClash)
                                {
                                    method.Copyright_LorriVik_g2866();
                                    overload.Copyright_LorriVik_g2866();
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Decides from source text whether one argument fits parameter. It strips a ref, out or in
        /// prefix, handles the _g1644 special case, and splits the argument into data type, type
        /// arguments and array modifiers. It then compares built-in kinds with widening rules, or
        /// other types by name, base type and interfaces. Any pair that no rule accepts returns
        /// false. Example: once f(float) and f(double) are marked, the double parameter's
        /// BuiltInTypes holds Float, so a float argument is refused for f(double) and accepted for
        /// f(float) by the equal-kind test.
        /// </summary>
        private static bool IsArgumentCompatible(string arg, ConvertedParameter parameter)
        {
            // Empty argument text, or a parameter with no _g353 type, can never match.
            if (arg.Length == 0 || parameter._g353.Length == 0) { return false; }

            // A delegate-typed parameter accepts any argument that the registry check recognises,
            // before the argument text is parsed.
            if (parameter.Converter != null && parameter.Converter.IsDelegate && MemberRegistry.Instance.Copyright_LorriVik_g2111(arg))
            {
                return true;
            }

            // The prefix is removed so the rest parses as a bare expression; for example, "ref
            // buffer" becomes "buffer". Both out and in set argHasOutModifier, while ref only
            // strips the prefix.
            bool argHasOutModifier = false;
            if (_g815._g822(arg, "out "))
            {
                argHasOutModifier = true;
                arg = arg.Substring("out ".Length);
            }
            else if (_g815._g822(arg, "ref "))
            {
                arg = arg.Substring("ref ".Length);
            }
            else if (_g815._g822(arg, "in "))
            {
                argHasOutModifier = true;
                arg = arg.Substring("in ".Length);
            }
            
            // An argument equal to _g1644 matches every parameter except a plain built-in one,
            // meaning one with no type arguments and no modifiers, whose kind is Boolean, Char,
            // IntPtr, UIntPtr, Date or a kind that _g2357._g2415 accepts.
            if (arg == Copyright_LorriVik_g1601._g1644)
            {
                if (parameter.Copyright_LorriVik_g691.Length == 0 && parameter._g374.Length == 0 && parameter.Converter.BuiltInType != PrimitiveKind.None)
                {
                    if (parameter.Converter.BuiltInType == PrimitiveKind.Boolean) { return false; }
                    else if (parameter.Converter.BuiltInType == PrimitiveKind.Char) { return false; }
                    else if (parameter.Converter.BuiltInType == PrimitiveKind.IntPtr) { return false; }
                    else if (parameter.Converter.BuiltInType == PrimitiveKind.UIntPtr) { return false; }
                    else if (parameter.Converter.BuiltInType == PrimitiveKind.Date) { return false; }
                    else if (_g2357._g2415(parameter.Converter.BuiltInType)) { return false; }
                }
                return true;
            }

            string dataType, templateInfo, modifiers;
            // For out or in arguments that _g1530._g1535 rejects, the type is taken from the text
            // before the keyword that _g1530 locates. "var" in that place accepts any parameter,
            // and finding no keyword means no match.
            if (argHasOutModifier && !_g1530._g1535(arg))
            {
                string objCreationKeyword = _g1530.Copyright_LorriVik_g1536(arg, -1);
                if (objCreationKeyword.Length > 0)
                {
                    int length = _g815.Copyright_LorriVik_g831(arg, objCreationKeyword);
                    string typeOrVarName = arg.Substring(0, length).Trim();
                    if (typeOrVarName == "var")
                    {
                        return true;
                    }
                    Copyright_LorriVik_g2121._g2163(typeOrVarName, out dataType, out templateInfo, out modifiers);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // For every other argument, _g2357._g133 derives the three parts directly from the
                // expression text.
                _g2357._g133(arg, out dataType, out templateInfo, out modifiers, false, false);
                if (dataType.Length == 0)
                {
                    //Give it the benefit of the doubt - a lambda can be the cause of this.
                    if (parameter.Converter.BuiltInType == PrimitiveKind.Object)
                    {
                        return true;
                    }
                    return false;
                }
            }

            // Array modifiers must be present on both sides or on neither. The one exception is a
            // params parameter, which also accepts a single element that has no modifiers.
            if (modifiers.Length == 0 && parameter._g374.Length > 0 && !parameter.IsParams)
            {
                return false;
            }
            if (modifiers.Length > 0 && parameter._g374.Length == 0)
            {
                return false;
            }

            // When only one side has type arguments, the pair matches only if the side without
            // them is a type that _g2357 flags and the first type argument of the other side
            // equals it; otherwise it is rejected.
            if (templateInfo.Length == 0 && parameter.Copyright_LorriVik_g691.Length > 0)
            {
                if (_g2357.Copyright_LorriVik_g2466(parameter._g353) && _g1512._g1518(parameter.Copyright_LorriVik_g691, 0) == dataType)
                {
                    return true;
                }
                return false;
            }
            if (templateInfo.Length > 0 && parameter.Copyright_LorriVik_g691.Length == 0)
            {
                if (_g2357.Copyright_LorriVik_g2466(dataType) && _g1512._g1518(templateInfo, 0) == parameter._g353)
                {
                    return true;
                }
                return false;
            }

            // argSpecialType is the parameter's built-in kind. The argument's kind is looked up
            // only for plain types, because arrays and generic instances never count as built-ins
            // here.
            PrimitiveKind argSpecialType = parameter.Converter.BuiltInType;
            PrimitiveKind variableCoreType;
            if (modifiers.Length > 0 || templateInfo.Length > 0)
            {
                variableCoreType = PrimitiveKind.None;
            }
            else
            {
                variableCoreType = _g2357._g2420(dataType);
            }

            // Both sides are built-in. Equal kinds always match. Any other widening is refused
            // when the parameter's BuiltInTypes shows a rival overload holding a type the argument
            // also converts to. For example, an Int argument for a Double parameter is refused
            // when Float, or an integral kind that Int converts to, is in the set.
            if (variableCoreType != PrimitiveKind.None && argSpecialType != PrimitiveKind.None)
            {
                if (variableCoreType == argSpecialType) { return true; }
                // Integral parameter: an integral argument must pass IsIntegralConversionAllowed.
                if (_g2357.Copyright_LorriVik_g2411(argSpecialType))
                {
                    if (_g2357.Copyright_LorriVik_g2411(variableCoreType))
                    {
                        return IsIntegralConversionAllowed(variableCoreType, argSpecialType, parameter.BuiltInTypes);
                    }
                    else if (variableCoreType == PrimitiveKind.Char) //special handling when assigning a 'char' value to an 'int'
                    {
                        if (!ContainsConstraint(PrimitiveKind.Char, parameter.BuiltInTypes))
                        {
                            // A char argument is tried as an UnsignedShort, and is refused
                            // outright if a rival overload takes Char at this position.
                            if (IsIntegralConversionAllowed(PrimitiveKind.UnsignedShort, argSpecialType, parameter.BuiltInTypes))
                                return true;
                        }
                    }
                }
                else if (argSpecialType == PrimitiveKind.Float)
                {
                    // Float parameter: integral arguments widen unless a rival holds an integral
                    // kind they convert to. Char is also refused when a rival holds Char or any
                    // integer kind from UnsignedShort up.
                    if (_g2357.Copyright_LorriVik_g2411(variableCoreType))
                    {
                        if (!ContainsConvertibleIntegralConstraint(variableCoreType, parameter.BuiltInTypes))
                        {
                            return true;
                        }
                    }
                    else if (variableCoreType == PrimitiveKind.Char) //special handling when assigning a 'char' value to a 'float'
                    {
                        if (!ContainsConstraint(PrimitiveKind.Char, parameter.BuiltInTypes) && !ContainsWideIntegerConstraint(parameter.BuiltInTypes))
                        {
                            return true;
                        }
                    }
                }
                else if (argSpecialType == PrimitiveKind.Double)
                {
                    // Double parameter: the same tests as Float, and additionally a rival Float
                    // parameter blocks integral, Float and char arguments.
                    if (_g2357.Copyright_LorriVik_g2411(variableCoreType))
                    {
                        if (!ContainsConvertibleIntegralConstraint(variableCoreType, parameter.BuiltInTypes) && !ContainsConstraint(PrimitiveKind.Float, parameter.BuiltInTypes))
                        {
                            return true;
                        }
                    }
                    else if (variableCoreType == PrimitiveKind.Float)
                    {
                        if (!ContainsConstraint(PrimitiveKind.Float, parameter.BuiltInTypes))
                        {
                            return true;
                        }
                    }
                    else if (variableCoreType == PrimitiveKind.Char) //special handling when assigning a 'char' value to a 'double'
                    {
                        if (!ContainsConstraint(PrimitiveKind.Char, parameter.BuiltInTypes) && !ContainsWideIntegerConstraint(parameter.BuiltInTypes) && !ContainsConstraint(PrimitiveKind.Float, parameter.BuiltInTypes))
                        {
                            return true;
                        }
                    }
                }
                else if (argSpecialType == PrimitiveKind.Object)
                {
                    // Object parameter: any built-in kind is accepted unless a rival holds a
                    // closer type. That closer type can be a convertible integral kind, Float or
                    // Double, the char-related kinds for a char argument, or, for any other kind,
                    // the argument's own kind.
                    if (_g2357.Copyright_LorriVik_g2411(variableCoreType))
                    {
                        if (!ContainsConvertibleIntegralConstraint(variableCoreType, parameter.BuiltInTypes) && !ContainsConstraint(PrimitiveKind.Float, parameter.BuiltInTypes) && !ContainsConstraint(PrimitiveKind.Double, parameter.BuiltInTypes))
                        {
                            return true;
                        }
                    }
                    else if (variableCoreType == PrimitiveKind.Float)
                    {
                        if (!ContainsConstraint(PrimitiveKind.Float, parameter.BuiltInTypes) && !ContainsConstraint(PrimitiveKind.Double, parameter.BuiltInTypes))
                        {
                            return true;
                        }
                    }
                    else if (variableCoreType == PrimitiveKind.Double)
                    {
                        if (!ContainsConstraint(PrimitiveKind.Double, parameter.BuiltInTypes))
                        {
                            return true;
                        }
                    }
                    else if (variableCoreType == PrimitiveKind.Char)
                    {
                        if (!ContainsConstraint(PrimitiveKind.Char, parameter.BuiltInTypes) && !ContainsWideIntegerConstraint(parameter.BuiltInTypes) && !ContainsConstraint(PrimitiveKind.Float, parameter.BuiltInTypes) && !ContainsConstraint(PrimitiveKind.Double, parameter.BuiltInTypes))
                        {
                            return true;
                        }
                    }
                    else if (!ContainsConstraint(variableCoreType, parameter.BuiltInTypes))
                    {
                        return true;
                    }
                }
            }
            else// handle custom class type mismatches
            {
                // Non-built-in types are compared here. An Object parameter accepts any argument
                // that is not a built-in type.
                if (variableCoreType == PrimitiveKind.None)
                {
                    if (argSpecialType == PrimitiveKind.Object)
                        return true;
                    if (argSpecialType == PrimitiveKind.None)
                    {
                        // Names are compared by length first. The shorter name is tested against
                        // the longer one with _g2357._g2460, or matched against _g2170's result
                        // when the longer name contains a dot.
                        if (dataType.Length == parameter._g353.Length)
                        {
                            if (dataType == parameter._g353)
                            {
                                return true;
                            }
                        }
                        else if (dataType.Length < parameter._g353.Length)
                        {
                            if (_g2357._g2460(dataType, parameter._g353))
                            {
                                return true;
                            }

                            if (parameter._g353.IndexOf('.') > -1 && Copyright_LorriVik_g2121._g2170(parameter._g353) == dataType)
                            {
                                return true;
                            }
                        }
                        else if (dataType.Length > parameter._g353.Length)
                        {
                            if (_g2357._g2460(parameter._g353, dataType))
                            {
                                return true;
                            }
                            if (dataType.IndexOf('.') > -1 && Copyright_LorriVik_g2121._g2170(dataType) == parameter._g353)
                            {
                                return true;
                            }
                        }

                        // The type-argument counts are needed so that the catalog lookups find the
                        // generic type with the right number of type arguments.
                        int templateCargsCount = templateInfo.Length > 0 ? _g1512.Copyright_LorriVik_g1521(templateInfo) : 0;
                        int argCargsCount = parameter.Copyright_LorriVik_g691.Length > 0 ? _g1512.Copyright_LorriVik_g1521(parameter.Copyright_LorriVik_g691) : 0;
                        
                        bool foundDirectly;
                        // The argument type is looked up among reference types first and then
                        // among project types; foundDirectly records which lookup succeeded.
                        CatalogType templateClass = _g2569._g2570.FindReferenceType(dataType, templateCargsCount);

                        if (templateClass == null)
                        {
                            foundDirectly = false;
                            templateClass = _g2569._g2570.FindProjectType(dataType, templateCargsCount);
                        }
                        else
                        {
                            foundDirectly = true;
                        }

                        if (templateClass != null)
                        {
                            CatalogType argClass = _g2569._g2570.FindReferenceType(parameter._g353, argCargsCount);
                            // The parameter type is looked up in project types only when the
                            // argument type also came from there, not when the argument was found
                            // among reference types.
                            if (argClass == null && !foundDirectly)
                            {
                                argClass = _g2569._g2570.FindProjectType(parameter._g353, argCargsCount);
                            }
                            if (argClass != null)
                            {
                                // Matches when both resolve to the same entry, when the argument
                                // class's _g289 entry does, or when one of its Interfaces does.
                                // Once the argument class is found, no other lookup is tried, and
                                // any other outcome returns false.
                                if (templateClass.Copyright_LorriVik_g286 == argClass.Copyright_LorriVik_g286) { return true; }
                                if (templateClass._g289 != null && templateClass._g289.Copyright_LorriVik_g286 == argClass.Copyright_LorriVik_g286) { return true; }
                                if (templateClass.Interfaces != null)
                                {
                                    foreach (InterfaceReference genericParam in templateClass.Interfaces)
                                    {
                                        if (genericParam.Copyright_LorriVik_g286 == argClass.Copyright_LorriVik_g286) { return true; }
                                    }
                                }
                            }

                            return false;
                        }

                        // Argument types that neither catalog knows are next looked up in
                        // MemberRegistry.
                        TypeSymbol templateStructType = MemberRegistry.Instance.FindType(dataType, templateCargsCount);

                        if (templateStructType != null)
                        {
                            TypeSymbol argStructType = MemberRegistry.Instance.FindType(parameter._g353, argCargsCount);

                            if (argStructType != null)
                            {
                                if (templateStructType.Copyright_LorriVik_g286 == argStructType.Copyright_LorriVik_g286)
                                {
                                    return true;
                                }
                                // Besides the direct _g289 entry, this also checks the _g809 list
                                // of the type that _g289 names, one level up.
                                if (templateStructType._g289 != null)
                                {
                                    if (templateStructType._g289._g378 == argStructType.Copyright_LorriVik_g286)
                                    {
                                        return true;
                                    }
                                    TypeSymbol templateBaseStruct = MemberRegistry.Instance.FindType(templateStructType._g289._g378, templateStructType._g289._g285);
                                    if (templateBaseStruct != null && templateBaseStruct._g809 != null)
                                    {
                                        foreach (BaseTypeRef interfaceStruct in templateBaseStruct._g809)
                                        {
                                            if (interfaceStruct._g378 == argStructType.Copyright_LorriVik_g286)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                                // Finally, this checks the argument type's own _g809 entries.
                                if (templateStructType._g809 != null)
                                {
                                    foreach (BaseTypeRef interfaceStruct in templateStructType._g809)
                                    {
                                        if (interfaceStruct._g378 == argStructType.Copyright_LorriVik_g286)
                                        {
                                            return true;
                                        }
                                    }
                                }
                                return false;
                            }

                            // If the parameter type is not in the registry, the argument's
                            // registry type is compared with catalog entries through its _g289 and
                            // _g809 lists.
                            CatalogType argDelegatedType = _g2569._g2570.FindReferenceType(parameter._g353, argCargsCount);
                            if (argDelegatedType == null)
                            {
                                argDelegatedType = _g2569._g2570.FindProjectType(parameter._g353, argCargsCount);
                            }

                            if (argDelegatedType != null)
                            {
                                if (templateStructType._g289 != null && templateStructType._g289._g378 == argDelegatedType.Copyright_LorriVik_g286)
                                {
                                    return true;
                                }
                                if (templateStructType._g809 != null)
                                {
                                    foreach (BaseTypeRef interfaceStruct in templateStructType._g809)
                                    {
                                        if (interfaceStruct._g378 == argDelegatedType.Copyright_LorriVik_g286)
                                        {
                                            return true;
                                        }
                                    }
                                }
                                return false;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A null constraints set is treated as empty, so parameters that were never marked impose
        /// no limits.
        /// </summary>
        private static bool ContainsConstraint(PrimitiveKind type, HashSet<PrimitiveKind> constraints)
        {
            if (constraints != null)
            {
                foreach (PrimitiveKind specialType in constraints)
                {
                    if (specialType == type) { return true; }
                }
            }
            return false;
        }
        /// <summary>
        /// True when any rival holds an integer kind from UnsignedShort upward. This is used to
        /// refuse char arguments that such a rival would also take.
        /// </summary>
        private static bool ContainsWideIntegerConstraint(HashSet<PrimitiveKind> constraints)
        {
            if (constraints != null)
            {
                foreach (PrimitiveKind specialType in constraints)
                {
                    if (specialType == PrimitiveKind.UnsignedShort || specialType == PrimitiveKind.Int || specialType == PrimitiveKind.UnsignedInt || specialType == PrimitiveKind.Long || specialType == PrimitiveKind.UnsignedLong) { return true; }
                }
            }
            return false;
        }
        /// <summary>
        /// True when the set holds an integral kind that type converts to according to _g2357's
        /// conversion check.
        /// </summary>
        private static bool ContainsConvertibleIntegralConstraint(PrimitiveKind type, HashSet<PrimitiveKind> constraints)
        {
            if (constraints != null)
            {
                foreach (PrimitiveKind specialType in constraints)
                {
                    if (_g2357.Copyright_LorriVik_g2411(specialType) && _g2357.Copyright_LorriVik_g2451(type, specialType)) { return true; }
                }
            }
            return false;
        }
        /// <summary>
        /// Allows sourceType to targetType only when _g2357's conversion check accepts it and no
        /// rival holds an integral kind that the source also converts to and that _g2357._g2408
        /// combines with targetType to give targetType. With no constraints, the conversion check
        /// alone decides.
        /// </summary>
        private static bool IsIntegralConversionAllowed(PrimitiveKind sourceType, PrimitiveKind targetType, HashSet<PrimitiveKind> constraints)
        {
            if (_g2357.Copyright_LorriVik_g2451(sourceType, targetType))
            {
                if (constraints != null)
                {
                    foreach (PrimitiveKind specialType in constraints)
                    {
                        if (_g2357.Copyright_LorriVik_g2411(specialType) && _g2357._g2408(specialType, targetType) == targetType && _g2357.Copyright_LorriVik_g2451(sourceType, specialType))
                        { return false; }
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true when args cannot be passed to this parameter list. The count is checked
        /// first: below _g367 always fails, and above the upper bound fails only without a params
        /// array. Example: with _g367 of 1, an upper bound of 2 and a params array, four arguments
        /// pass the count check, and only arguments 0 and 1 are tested.
        /// </summary>
        public static bool HasArgumentMismatch(List<string> args, _g360 genericParameters, IReadOnlyList<ConvertedParameter> parameters)
        {
            int actualArgsCount = args.Count;
            if (genericParameters.HasParamsArray)
            {
                if (actualArgsCount < genericParameters._g367)
                {
                    return true;
                }
            }
            else
            {
                if (actualArgsCount > genericParameters.Copyright_LorriVik_g366)
                {
                    return true;
                }
                if (actualArgsCount < genericParameters._g367)
                {
                    return true;
                }
            }

            for (int a = 0; a < actualArgsCount; a++)
            {
                // Arguments that fall into the params array are not type-checked.
                if (genericParameters.HasParamsArray && a >= genericParameters.Copyright_LorriVik_g366) { break; }

                string arg = args[a].Trim();
                // Blank arguments are skipped and never cause a mismatch.
                if (arg.Length > 0)
                {
                    if (!IsArgumentCompatible(arg, parameters[a]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
